/*
 * Saves SaveData.Instance as one JSON string under a single PlayerPrefs key. LoadProgress returns
 * a fresh SaveData when the key is absent, and leaves assigning Instance to its caller.
 */
using UnityEngine;

public static class GDK_SaveLoad
{
    private const string SaveKey = "SaveData";

    public static void SaveProgress()
    {
        PlayerPrefs.SetString(SaveKey, JsonUtility.ToJson(SaveData.Instance));
        PlayerPrefs.Save();
    }

    public static SaveData LoadProgress()
    {
        if (PlayerPrefs.HasKey(SaveKey))
        {
            return JsonUtility.FromJson<SaveData>(PlayerPrefs.GetString(SaveKey, string.Empty));
        }
        return new SaveData();
    }
}
