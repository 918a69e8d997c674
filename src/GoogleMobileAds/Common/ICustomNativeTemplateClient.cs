/*
 * Contract a platform client fulfils for a custom native template ad: its template id, asset
 * names, text and image lookup by key, and click and impression reporting.
 */
using System.Collections.Generic;

namespace GoogleMobileAds.Common
{
    // Interface for interacting with platform-specific CustomNativeTemplateAd
    // implementations.
    public interface ICustomNativeTemplateClient
    {
        string GetTemplateId();

        byte[] GetImageByteArray(string key);

        List<string> GetAvailableAssetNames();

        string GetText(string key);

        void PerformClick(string assetName);

        void RecordImpression();
    }
}
