namespace GoogleMobileAds.Api
{
    /// <summary>
    /// AdMob supports gender-tagging of banner ad requests in order to improve ad targeting.
    /// </summary>
    public enum Gender
    {
        /// <summary>
        /// Unknown is the first value, so it is the default.
        /// </summary>
        Unknown,
        Male,
        Female
    }
}
