namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Indicates the gender of a user.
    /// </summary>
    public enum Gender
    {
        /// <summary>
        /// Unknown gender value.
        /// </summary>
        Unknown,

        /// <summary>
        /// Male gender value.
        /// </summary>
        Male,

        /// <summary>
        /// Female gender value.
        /// </summary>
        Female
    }
}
