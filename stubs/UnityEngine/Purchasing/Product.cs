// Stand-in for Unity IAP's UnityEngine.Purchasing product types: a store controller's products by id, each with
// its definition and store metadata (localized title and price). The billing stand-in fills them.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable = 0,
        NonConsumable = 1,
        Subscription = 2
    }

    public class ProductDefinition
    {
        public ProductDefinition(string id, ProductType type)
        {
            this.id = id;
            this.type = type;
        }

        public string id { get; private set; }
        public ProductType type { get; private set; }
    }

    public class ProductMetadata
    {
        public ProductMetadata(string priceString, string title, string description, string currencyCode, decimal localizedPrice)
        {
            localizedPriceString = priceString;
            localizedTitle = title;
            localizedDescription = description;
            isoCurrencyCode = currencyCode;
            this.localizedPrice = localizedPrice;
        }

        public string localizedPriceString { get; private set; }
        public string localizedTitle { get; private set; }
        public string localizedDescription { get; private set; }
        public string isoCurrencyCode { get; private set; }
        public decimal localizedPrice { get; private set; }
    }

    public class Product
    {
        // Unity makes products inside the purchasing module only; the billing stand-in uses this.
        internal Product(ProductDefinition definition, ProductMetadata metadata)
        {
            this.definition = definition;
            this.metadata = metadata;
        }

        public ProductDefinition definition { get; private set; }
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
