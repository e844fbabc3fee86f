namespace GoogleMobileAds.Api
{
    /// <summary>
    /// A structure that contains all the relevant information about a successful in-app purchase.
    /// </summary>
    public interface IInAppPurchaseResult
    {
        /// <summary>
        /// Gets the product identifier.
        /// </summary>
        string ProductId { get; }

        /// <summary>
        /// Finishes the in-app purchase and notifies the store.
        /// </summary>
        void FinishPurchase();
    }
}
