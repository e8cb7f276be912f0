// Stand-in for the maker's SDK store, HyperStore.HyperStoreManager: a store controller whose products (the game's
// coin packs) come by id with placeholder metadata; buying goes through Hyper.IAP.
using System.Collections.Generic;
using UnityEngine.Purchasing;

namespace HyperStore
{
    public static class HyperStoreManager
    {
        private class StoreController : IStoreController
        {
            public ProductCollection products { get; private set; }

            public StoreController(IEnumerable<Product> products)
            {
                this.products = new ProductCollection(products);
            }
        }

        private const string ProductIdPrefix = "com.rensavia.goat.";

        // The store's products: id after the prefix, title, placeholder price.
        private static readonly string[,] catalogue =
        {
            { "coinpack1", "Coin Pack 1", "$0.99", "0.99" },
            { "coinpack2", "Coin Pack 2", "$1.99", "1.99" },
            { "coinpack3", "Coin Pack 3", "$4.99", "4.99" },
            { "coinpack4", "Coin Pack 4", "$9.99", "9.99" },
        };

        public static IStoreController m_StoreController = new StoreController(MakeProducts());

        private static IEnumerable<Product> MakeProducts()
        {
            for (int i = 0; i < catalogue.GetLength(0); i++)
            {
                ProductDefinition definition = new ProductDefinition(ProductIdPrefix + catalogue[i, 0], ProductType.Consumable);
                ProductMetadata metadata = new ProductMetadata(catalogue[i, 2], catalogue[i, 1], "", "USD",
                    decimal.Parse(catalogue[i, 3], System.Globalization.CultureInfo.InvariantCulture));
                yield return new Product(definition, metadata);
            }
        }
    }
}
