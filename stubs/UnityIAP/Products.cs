// Stand-in for Unity IAP's product types (UnityEngine.Purchasing: Product, ProductCollection, ProductDefinition, ProductMetadata, ProductType, PurchaseEventArgs and the result enums), written from the game's calls.
using System.Linq;

namespace UnityEngine.Purchasing
{
    /// <summary>
    /// Only Consumable here; Unity IAP also defines NonConsumable and Subscription.
    /// </summary>
    public enum ProductType
    {
        Consumable
    }

    public enum PurchaseProcessingResult
    {
        Complete
    }

    /// <summary>
    /// Empty in this stub; Unity IAP lists reasons such as NoProductsAvailable.
    /// </summary>
    public enum InitializationFailureReason
    {
    }

    public enum PurchaseFailureReason
    {
        PurchasingUnavailable,
        ExistingPurchasePending,
        ProductUnavailable,
        SignatureInvalid,
        UserCancelled,
        PaymentDeclined,
        Unknown
    }

    public class ProductDefinition
    {
        public string id { get; internal set; }
    }

    /// <summary>The local store has no price list: prices are 0 with an empty price text.</summary>
    public class ProductMetadata
    {
        public decimal localizedPrice { get; internal set; }
        public string localizedPriceString { get; internal set; } = "";
    }

    public class Product
    {
        internal Product(string id)
        {
            definition = new ProductDefinition { id = id };
            metadata = new ProductMetadata();
            // Fixed true here; in Unity IAP the store's reply sets availability.
            availableToPurchase = true;
        }

        public ProductDefinition definition { get; }
        public ProductMetadata metadata { get; }
        public bool availableToPurchase { get; }
    }

    public class ProductCollection
    {
        internal ProductCollection(Product[] all)
        {
            this.all = all;
        }

        public Product[] all { get; }

        public Product WithID(string id)
        {
            return all.FirstOrDefault(product => product.definition.id == id);
        }
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }

        public Product purchasedProduct { get; }
    }
}
