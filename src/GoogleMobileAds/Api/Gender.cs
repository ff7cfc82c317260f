namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Enumerates genders.
    /// </summary>
    public enum Gender
    {
        /// <summary>
        /// User's gender is unknown.
        /// </summary>
        Unknown,

        /// <summary>
        /// User is male.
        /// </summary>
        Male,

        /// <summary>
        /// User is female.
        /// </summary>
        Female,
    }
}
