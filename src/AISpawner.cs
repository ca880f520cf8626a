/*
 * Spawns one bot per spawn point when activated, naming them "Bot 1", "Bot 2" and so on, and
 * counts them. Each DecreaseBot call lowers the count and reports a win to PUN_NetworkManager once
 * it reaches zero.
 */
using UnityEngine;

public class AISpawner : MonoBehaviour
{
    public static AISpawner Instance { get; private set; }

    public GameObject BotPrefab;
    public Transform[] SpawnPoints;

    private int botCount;

    private void Awake()
    {
        Instance = this;
        for (int i = 0; i < SpawnPoints.Length; i++)
        {
            GameObject bot = Instantiate(BotPrefab, SpawnPoints[i].position, SpawnPoints[i].rotation);
            bot.GetComponent<BotAI>().BotName = "Bot " + (i + 1);
            botCount++;
        }
    }

    public void DecreaseBot()
    {
        botCount--;
        if (botCount <= 0)
        {
            PUN_NetworkManager.Instance.GameWin();
        }
    }
}
