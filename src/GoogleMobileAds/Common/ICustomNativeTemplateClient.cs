using System.Collections.Generic;

namespace GoogleMobileAds.Common
{
    /// <summary>
    /// Gives access to one custom native template ad. Assets are fetched by name, and the names
    /// come from GetAvailableAssetNames.
    /// </summary>
    internal interface ICustomNativeTemplateClient
    {
        /// <summary>
        /// Returns the ID defining the native template format.
        /// </summary>
        string GetTemplateId();

        /// <summary>
        /// Returns byte[] of image asset.
        /// </summary>
        byte[] GetImageByteArray(string key);

        /// <summary>
        /// Returns list of available asset names.
        /// </summary>
        List<string> GetAvailableAssetNames();

        /// <summary>
        /// Returns text asset corresponding to key.
        /// </summary>
        string GetText(string key);

        /// <summary>
        /// Performs a click on asset corresponding to key.
        /// </summary>
        void PerformClick(string assetName);

        /// <summary>
        /// Records a custom impression.
        /// </summary>
        void RecordImpression();
    }
}
