namespace GoogleMobileAds.Api
{
    /// <summary>
    /// A interface for in-app purchase objects that are not processed by the default processor.
    /// </summary>
    public interface ICustomInAppPurchase
    {
        /// <summary>
        /// Gets the product identifier.
        /// </summary>
        string ProductId { get; }

        /// <summary>
        /// This method is used to record the resolution status of this purchase.
        /// </summary>
        /// <param name="resolution">Resolution type of the purchase.</param>
        void RecordResolution(PurchaseResolutionType resolution);
    }
}
