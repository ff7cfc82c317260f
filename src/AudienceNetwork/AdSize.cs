namespace AudienceNetwork
{

    /// <summary>
    /// An enum to specify the size of an FBAdView.
    /// </summary>
    public enum AdSize
    {
        /// <summary>
        /// An AdSize that specifies a banner ad (320x50)
        /// </summary>
        BANNER_HEIGHT_50,

        /// <summary>
        /// An AdSize that specifies a large banner ad (320x90)
        /// </summary>
        BANNER_HEIGHT_90,

        /// <summary>
        /// An AdSize that specifies a medium rectangle ad (300x250)
        /// </summary>
        RECTANGLE_HEIGHT_250
    };
}
