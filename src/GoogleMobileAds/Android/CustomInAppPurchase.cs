using GoogleMobileAds.Api;

namespace GoogleMobileAds.Android
{
    /// <summary>
    /// Wraps a Java purchase object; every member call crosses into Java.
    /// </summary>
    internal class CustomInAppPurchase : ICustomInAppPurchase
    {
        private UnityEngine.AndroidJavaObject purchase;

        // Creating a custom in-app purchase using a Java object, this will be
        // used as a parameter when calling back into Java.
        public CustomInAppPurchase(UnityEngine.AndroidJavaObject purchase)
        {
            this.purchase = purchase;
        }

        /// <summary>
        /// Gets the Product Id of the purchase.
        /// </summary>
        public string ProductId
        {
            get { return purchase.Call<string>("getProductId"); }
        }

        /// <summary>
        /// Records the resolution.
        /// </summary>
        /// <param name="resolution">The outcome of the purchase.</param>
        public void RecordResolution(PurchaseResolutionType resolution)
        {
            // The enum is sent as its integer value because the Java method takes an int.
            purchase.Call("recordResolution", (int) resolution);
        }
    }

}
