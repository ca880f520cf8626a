/*
 * Interstitials are requested when a scene is chosen and shown when that scene loads. ShowAds
 * records the ad under the scene's enum name, and SceneLoadEvent shows and forgets it, so each
 * request shows at most once. Nothing is requested while ads are disabled or removed.
 */
using System.Collections.Generic;
using RavenInteractive.EasyMonetizer;

public enum AdTypes { Interstitial, Banner }

public static class AdsManager
{
    private static Dictionary<string, KeyValuePair<AdTypes, int>> pendingAds = new Dictionary<string, KeyValuePair<AdTypes, int>>();

    public static void ShowAds(int sequenceID, bool enabled, AdTypes type, Scenes scene)
    {
        if (enabled && !SaveData.Instance.AdsRemoved)
        {
            EasyMonetizer.Instance.RequestAd(type.ToString(), sequenceID);
            // A second request for the same scene replaces the first pending ad. The key is the
            // enum name, such as "PlayerSelection", so SceneLoadEvent must receive that exact
            // string.
            pendingAds[scene.ToString()] = new KeyValuePair<AdTypes, int>(type, sequenceID);
        }
    }

    public static void SceneLoadEvent(string scene)
    {
        KeyValuePair<AdTypes, int> ad;
        if (pendingAds.TryGetValue(scene, out ad))
        {
            pendingAds.Remove(scene);
            EasyMonetizer.Instance.ShowAd(ad.Key.ToString(), ad.Value);
        }
    }

    /// <summary>
    /// Requests and shows an interstitial at once; the scene argument is not used here.
    /// </summary>
    public static void ShowAdvertisement(int sequence, string scene)
    {
        if (!SaveData.Instance.AdsRemoved)
        {
            EasyMonetizer.Instance.RequestAd(AdTypes.Interstitial.ToString(), sequence);
            EasyMonetizer.Instance.ShowAd(AdTypes.Interstitial.ToString(), sequence);
        }
    }

    public static void PermenantRemoveAds()
    {
        SaveData.Instance.AdsRemoved = true;
        GDK_SaveLoad.SaveProgress();
    }
}
