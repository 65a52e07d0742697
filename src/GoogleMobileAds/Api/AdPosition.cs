namespace GoogleMobileAds.Api
{
    /// <summary>
    /// The AdPosition enum is used to indicate the position of a banner ad on the device screen.
    /// </summary>
    public enum AdPosition
    {
        /// <summary>
        /// Values name where a banner is anchored on the screen.
        /// </summary>
        Top,
        Bottom,
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight,
        Center
    }
}
