// Stand-in for the maker's SDK store, HyperStore.HyperStoreManager: a store controller whose products come by id
// with placeholder metadata; buying goes through Hyper.IAP.
using System.Globalization;
using UnityEngine.Purchasing;

namespace HyperStore
{
    public static class HyperStoreManager
    {
        private class StoreController : IStoreController
        {
            public ProductCollection products { get; } = new ProductCollection(MakeProduct);
        }

        public static IStoreController m_StoreController = new StoreController();

        // A product titled after the last part of its id; the coin packs' number sets a placeholder price.
        private static Product MakeProduct(string id)
        {
            string name = id.Substring(id.LastIndexOf('.') + 1);
            int.TryParse(name.Substring(name.Length - 1), out int pack);
            decimal price = pack <= 1 ? 0.99m : pack * 2.5m - 0.01m;
            ProductMetadata metadata = new ProductMetadata("$" + price.ToString(CultureInfo.InvariantCulture), name);
            return new Product(metadata);
        }
    }
}
