/// <summary>
/// An object on a platform that goes back to its original state when the platform is reused.
/// </summary>
public interface IRegenerableObject
{
    void Regenerate();
}
