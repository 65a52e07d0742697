namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Implementations report the outcome of a custom purchase flow for ProductId through
    /// RecordResolution.
    /// </summary>
    public interface ICustomInAppPurchase
    {
        /// <summary>
        /// Gets the ID of the product allowing custom in-app purchase fulfillment.
        /// </summary>
        string ProductId { get; }

        /// <summary>
        /// Records the custom in-app parchase resolution type.
        /// </summary>
        /// <param name="resolution">The in-app purchase resolution type.</param>
        void RecordResolution(PurchaseResolutionType resolution);
    }
}
