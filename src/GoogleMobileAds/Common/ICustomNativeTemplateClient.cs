/*
 * The contract for reading a loaded custom native template ad: its ID, its asset names, and text
 * or image bytes looked up by asset key, plus reporting clicks and impressions.
 */
using System.Collections.Generic;

namespace GoogleMobileAds.Common
{
    public interface ICustomNativeTemplateClient
    {
        string GetTemplateId();

        byte[] GetImageByteArray(string key);

        List<string> GetAvailableAssetNames();

        string GetText(string key);

        // Perfoms a click action for the native template ad's asset with the corresponding assetName.
        void PerformClick(string assetName);

        // Records an impression.
        void RecordImpression();
    }
}
