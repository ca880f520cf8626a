/*
 * Holds the player's saved progress in one shared instance. The instance is created empty on first
 * read if nothing was loaded, and GameManager.InitializeGame replaces it through the setter.
 * JsonUtility writes the public fields but not the static instance.
 */
using System.Collections.Generic;

[System.Serializable]
public class SaveData
{
    private static SaveData instance;

    public static SaveData Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new SaveData();
            }
            return instance;
        }
        set
        {
            instance = value;
        }
    }

    public int Coins;
    public int Level;
    public List<bool> isPlayerUnlocked = new List<bool>();
    public bool AdsRemoved;
}
