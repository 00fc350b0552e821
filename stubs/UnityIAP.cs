// Stand-in for Unity IAP (UnityEngine.Purchasing) and its store. No store can be reached, so this store always
// answers unpaid: a purchase that the IAPButton's Button starts is logged as failed and never completes. Only a
// test's own call, IAPButton.CompletePurchaseForTest, completes one (it raises onPurchaseComplete).
using System;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }

    public class ProductDefinition
    {
        internal ProductDefinition(string id, ProductType type) { this.id = id; this.type = type; }
        public string id { get; }
        public ProductType type { get; }
    }

    public class Product
    {
        internal Product(ProductDefinition definition) { this.definition = definition; }
        public ProductDefinition definition { get; }
    }

    public class IAPButton : MonoBehaviour
    {
        [Serializable] public class OnPurchaseCompletedEvent : UnityEvent<Product> { }

        public string productId;
        public OnPurchaseCompletedEvent onPurchaseComplete = new OnPurchaseCompletedEvent();

        /// <summary>As the real button, it buys when the Button on the same object is clicked.</summary>
        void Start()
        {
            Button button = GetComponent<Button>();
            if (button != null) button.onClick.AddListener(Purchase);
        }

        void Purchase()
        {
            if (isActiveAndEnabled) Debug.Log("Purchase failed (store stand-in answers unpaid): " + productId);
        }

        /// <summary>Host/test only: completes a purchase of productId (of the given product type) as a paid store would.</summary>
        public void CompletePurchaseForTest(ProductType type = ProductType.Consumable)
        {
            onPurchaseComplete.Invoke(new Product(new ProductDefinition(productId, type)));
        }
    }
}
