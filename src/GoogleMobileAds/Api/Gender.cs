namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Defines a enumerator of possible gender values.
    /// </summary>
    public enum Gender
    {
        /// <summary>
        /// An unknown gender.
        /// </summary>
        Unknown,

        /// <summary>
        /// A male gender.
        /// </summary>
        Male,

        /// <summary>
        /// A female gender.
        /// </summary>
        Female
    }
}
