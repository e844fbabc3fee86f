using System.Collections.Generic;

using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    // The client used to run operations on Custom Native Template Ad objects.
    internal interface ICustomNativeTemplateClient
    {
        // Gets the template id.
        string GetTemplateId();

        // Gets a byte array of the image for given image key.
        byte[] GetImageByteArray(string key);

        // Gets a list of string representing all available assets.
        List<string> GetAvailableAssetNames();

        // Gets text asset for the given key.
        string GetText(string key);

        // Called when the ad is clicked.
        void PerformClick(string assetName);

        // Record the impression of the ad.
        void RecordImpression();
    }
}
