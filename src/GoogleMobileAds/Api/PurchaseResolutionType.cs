namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Values run 0 to 3 in declaration order. Failure is 0, so an uninitialized value reads as
    /// Failure.
    /// </summary>
    public enum PurchaseResolutionType
    {
        /// <summary>
        /// Indicated an in app purchase was invalid as a result of a validation failure.
        /// </summary>
        Failure,

        /// <summary>
        /// Indicates an in app purchase was completed and validated successfully.
        /// </summary>
        Success,

        /// <summary>
        /// Indicates the user cancelled the in app purchase.
        /// </summary>
        Cancelled,

        /// <summary>
        /// Indicates that the SKU specified in an in app purchase is invalid. Ensure the product has been added to your account via Google Play or iTunes.
        /// </summary>
        InvalidProduct,
    }
}
