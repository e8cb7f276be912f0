/// <summary>
/// Store products. The member name follows the store id prefix to form the store id,
/// so names must match the store's product ids.
/// </summary>
public enum IAP_Product
{
    coinpack1,
    coinpack2,
    coinpack3,
    coinpack4
}
