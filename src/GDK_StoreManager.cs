/*
 * Credits purchased coin packs. The first surviving instance persists across scenes, and later
 * copies destroy themselves. CurrencyItemPurchased adds the coins of the first pack whose ItemID
 * matches and saves, so "coins_1000" adds 1000. An unknown id logs an error and credits nothing.
 */
using System.Collections.Generic;
using UnityEngine;

public enum ItemPurchaseTypes { None, LevelBased, VirtualItem, CurrencyItem }

public class GDK_StoreManager : MonoBehaviour
{
    [System.Serializable]
    public class CoinPack
    {
        public string ItemID;
        public int Coins;
    }

    public static GDK_StoreManager Instance { get; private set; }

    public List<CoinPack> CoinPacks = new List<CoinPack>();

    private void Awake()
    {
        if (Instance != null)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void CurrencyItemPurchased(string itemid)
    {
        foreach (CoinPack pack in CoinPacks)
        {
            if (pack.ItemID == itemid)
            {
                SaveData.Instance.Coins += pack.Coins;
                GDK_SaveLoad.SaveProgress();
                return;
            }
        }
        Debug.LogError("No coin pack defined for item " + itemid);
    }
}
