/*
 * Holds fixed game settings: fade time, player lock, and a per-scene ad table. The three ad
 * getters look up the first entry for a scene and return defaults when there is none: disabled,
 * Interstitial, sequence 0. PlayerSelection gives enabled, Interstitial, 1, while Lobby gives
 * false, Interstitial, 0. The total player count is kept in PlayerPrefs and defaults to 1.
 */
using UnityEngine;

public static class GDKSettings
{
    [System.Serializable]
    public class SceneAdSettings
    {
        public Scenes Scene;
        public bool Enabled;
        public AdTypes Type;
        public int SequenceID;

        public SceneAdSettings(Scenes scene, bool enabled, AdTypes type, int sequenceID)
        {
            Scene = scene;
            Enabled = enabled;
            Type = type;
            SequenceID = sequenceID;
        }
    }

    public static float FadeDuration = 0.5f;
    public static bool LockPlayers = true;
    public static SceneAdSettings[] SceneAds =
    {
        new SceneAdSettings(Scenes.PlayerSelection, true, AdTypes.Interstitial, 1)
    };

    public static float GetFadeDuration()
    {
        return FadeDuration;
    }

    public static bool GetPlayerLockStatus()
    {
        return LockPlayers;
    }

    static SceneAdSettings GetSceneAds(Scenes scene)
    {
        foreach (SceneAdSettings ads in SceneAds)
        {
            if (ads.Scene == scene)
            {
                return ads;
            }
        }
        return null;
    }

    public static bool GetCurrentSceneAdStatus(Scenes scene)
    {
        SceneAdSettings ads = GetSceneAds(scene);
        return ads != null && ads.Enabled;
    }

    public static AdTypes GetCurrentSceneAdType(Scenes scene)
    {
        SceneAdSettings ads = GetSceneAds(scene);
        return ads != null ? ads.Type : AdTypes.Interstitial;
    }

    public static int GetCurrentSceneSequenceID(Scenes scene)
    {
        SceneAdSettings ads = GetSceneAds(scene);
        return ads != null ? ads.SequenceID : 0;
    }

    public static void SetTotalPlayers(int total)
    {
        PlayerPrefs.SetInt("TotalPlayers", total);
    }

    public static int GetTotalPlayers()
    {
        return PlayerPrefs.GetInt("TotalPlayers", 1);
    }
}
