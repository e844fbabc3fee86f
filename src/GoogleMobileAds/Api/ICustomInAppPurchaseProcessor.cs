namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Custom in-app purchase processors are responsible for processing in-app purchases that are
    /// not handled by the default processor.
    /// </summary>
    public interface ICustomInAppPurchaseProcessor
    {
        /// <summary>
        /// This method gets invoked when an in-app purchase occurs.
        /// </summary>
        /// <param name="purchase">In-app purchase object.</param>
        void ProcessInAppPurchase(ICustomInAppPurchase purchase);
    }
}
