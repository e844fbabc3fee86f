namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Default in-app purchase processors are responsible for processing in-app purchases.
    /// </summary>
    public interface IDefaultInAppPurchaseProcessor
    {
        /// <summary>
        /// This method gets invoked after a valid in-app purchase occurs. Only purchases that
        /// return true when <see cref="IsValidPurchase(string)"/> is called will be processed here.
        /// </summary>
        /// <param name="result">
        /// In-app purchase result.
        /// </param>
        void ProcessCompletedInAppPurchase(IInAppPurchaseResult result);

        /// <summary>
        /// Determines whether the in-app purchase with the given SKU will be processed by
        /// <see cref="ProcessCompletedInAppPurchase(IInAppPurchaseResult)"/>.
        /// </summary>
        /// <param name="sku">
        /// SKU of the in-app purchase that just occurred.
        /// </param>
        bool IsValidPurchase(string sku);

        /// <summary>
        /// Gets the public key used to verify purchases on Android.
        /// </summary>
        string AndroidPublicKey { get; }
    }
}
