using System.Collections.Generic;

namespace GoogleMobileAds.Common
{
    /// <summary>
    /// Wraps one loaded custom-template ad: template ID, text and image assets, click and
    /// impression reporting.
    /// </summary>
    public interface ICustomNativeTemplateClient
    {
        string GetTemplateId();

        byte[] GetImageByteArray(string key);

        List<string> GetAvailableAssetNames();

        string GetText(string key);

        // Performs a click on the underlying native ad.
        void PerformClick(string assetName);

        // Records impression on the underlying native ad.
        void RecordImpression();
    }
}
