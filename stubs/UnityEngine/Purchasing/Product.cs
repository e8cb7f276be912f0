// Stand-in for Unity IAP's UnityEngine.Purchasing product types: a store controller's products by id, each with
// its store metadata (localized title and price). The billing stand-in fills them.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public class ProductMetadata
    {
        public ProductMetadata(string priceString, string title)
        {
            localizedPriceString = priceString;
            localizedTitle = title;
        }

        public string localizedPriceString { get; private set; }
        public string localizedTitle { get; private set; }
    }

    public class Product
    {
        // Unity makes products inside the purchasing module only; the billing stand-in uses this.
        internal Product(ProductMetadata metadata)
        {
            this.metadata = metadata;
        }

        public ProductMetadata metadata { get; private set; }
    }

    public class ProductCollection
    {
        private readonly Dictionary<string, Product> products = new Dictionary<string, Product>();
        private readonly Func<string, Product> makeProduct;

        // The store makes each product the first time its id is asked for.
        internal ProductCollection(Func<string, Product> makeProduct)
        {
            this.makeProduct = makeProduct;
        }

        public Product WithID(string id)
        {
            if (!products.TryGetValue(id, out Product product))
            {
                product = makeProduct(id);
                products[id] = product;
            }
            return product;
        }
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
    }
}
