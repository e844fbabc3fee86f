namespace GoogleMobileAds.Api
{
    /// <summary>
    /// This class defines the enumerated values for the different purchase resolution types.
    /// </summary>
    public enum PurchaseResolutionType
    {
        /// <summary>
        /// Unable to complete purchase.
        /// </summary>
        Failure,

        /// <summary>
        /// Successful purchase.
        /// </summary>
        Success,

        /// <summary>
        /// Purchase was cancelled by the end user.
        /// </summary>
        Cancelled,

        /// <summary>
        /// An invalid product was used. 
        /// </summary>
        InvalidProduct
    }
}
