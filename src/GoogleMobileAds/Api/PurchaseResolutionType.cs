namespace GoogleMobileAds.Api
{
    /// <summary>
    /// This is used when building a purchase to differentiate which flow is being seen.
    /// </summary>
    public enum PurchaseResolutionType
    {
        /// <summary>
        /// Failure is the first value, so it is the default when unset.
        /// </summary>
        Failure,
        Success,
        Cancelled,
        InvalidProduct
    }
}
