/*
 * Runs the gameplay scene. It sets up the local player and the mode UI from the room, keeps a
 * registry of spawned players keyed by owner ID, keeps a timed kill log and shows the win or lose
 * screen. Start returns to the Lobby scene when not connected; otherwise it gathers spawn points
 * and calls InitInterface. PlayerManager instances register through AddPlayerToList, and a player
 * leaving can end the match as a win through RemovePlayerFromList. Other scripts reach this
 * component through the static Instance.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PUN_NetworkManager : Photon.PunBehaviour {

    /// <summary>
    /// Set by the first Awake only. A later copy leaves it unchanged and stays in the scene.
    /// </summary>
    public static PUN_NetworkManager Instance { get; private set; }

    #region </_CharacterID_/>
    /// <summary>
    /// Copied from GameManager.CurrentPlayer in Start and used in the prefab path Players/Soldier-
    /// followed by this number.
    /// </summary>
    public int CharacterID;
    #endregion

    #region </_Spawning_/>
    /// <summary>
    /// Holds this object's own Transform at index 0, followed by its children, which is why
    /// SpawnPlayer skips index 0.
    /// </summary>
    Transform[] SpawnPoints;
    //spectate object for offline game
    public GameObject[] SpectateObjects;
    public GameObject MainCamObj;
    #endregion
    #region </_PlayerManagement_/>


    /// <summary>
    /// Keyed by a PhotonView owner ID as a string. Dictionary.Add throws on a repeated ID, and the
    /// kill methods throw for an ID that is not present.
    /// </summary>
    Dictionary<string, PlayerManager> PlayerObjects = new Dictionary<string, PlayerManager>();

    //for leaderboard
    public List<PlayerData> PlayersData = new List<PlayerData>();

    #endregion
    #region </_UI_/>
    [System.Serializable]
    public class UIComponents
    {
        [Header("Game States")]
        public GameObject GameStateObj;
        public GameObject GameWin;
        public GameObject GameLoose;

        [Header("AI Objects")]
        public GameObject AISpanwnerObj;

        [Header("FFA Objects")]
        public GameObject FFAMode;
        public GameObject FFAPlayerInfo;
        public Transform FFAPlayerInfoParent;

        [Header("TDM Objects")]
        public GameObject TDMMode;
        public GameObject CTFMode;

        public GameObject vsAIMode;
    }

    public UIComponents UIObjects;
    #endregion

    public Text TotalPlayers;
    public Text GameLog;

    private void Awake()
    {
        if(Instance == null)
        {
            Instance = this;
        }
        else
        {
            return;
        }
    }

    // Use this for initialization
    void Start ()
    {
        CharacterID = GameManager.Instance.CurrentPlayer;

        // Reaching this scene without a Photon connection returns to the Lobby scene and skips all
        // setup.
        if(!PhotonNetwork.connected)
        {
            SceneManager.LoadScene("Lobby");
            return;
        }

        SpawnPoints = GetComponentsInChildren<Transform>();
        InitInterface();
    }

    void InitInterface()
    {
            
        // Offline rooms always spawn the player and enable the AI spawner. Online, the GameMode
        // room property set when the room was created chooses the setup: only FFA spawns the local
        // player here, while TDM and CTF only switch on their mode objects.
        if (PhotonNetwork.offlineMode)
        {
            SpawnPlayer();
            UIObjects.AISpanwnerObj.SetActive(true);
        }
        else
        {
            Debug.Log((gameModes)PhotonNetwork.room.CustomProperties["GameMode"]);

            switch ((gameModes)PhotonNetwork.room.CustomProperties["GameMode"])
            {
                case gameModes.FFA:
                    SpawnPlayer();
                    break;
                case gameModes.TDM:
                    UIObjects.TDMMode.SetActive(true);
                    break;
                case gameModes.CTF:
                    UIObjects.CTFMode.SetActive(true);
                    break;
            }
        }
        
    }

    public void SpawnPlayer()
    {
        // The integer Random.Range excludes its upper bound, so index runs from 1 to Length - 1.
        // At least one child spawn point is needed.
        int index = Random.Range(1, SpawnPoints.Length);

        for (int i = 0; i < SpectateObjects.Length; i++)
        {
            SpectateObjects[i].SetActive(false);
        }
        MainCamObj.SetActive(true);
        // PhotonNetwork.Instantiate loads the prefab by this path from Resources and creates it
        // for every client in the room.
        PhotonNetwork.Instantiate("Players/Soldier-" + CharacterID, SpawnPoints[index].position, SpawnPoints[index].rotation, 0);
    }
    #region </_PlayerManagement_/>

    /// <summary>
    /// Called from each PlayerManager's Start, for both local and remote players. TotalPlayers
    /// shows the count minus one, so three registered players read 2.
    /// </summary>
    public void AddPlayerToList(PlayerManager playermanager, string playerID)
    {
        PlayerObjects.Add(playerID, playermanager);
        PlayersData.Add(new PlayerData(playermanager.PhotonView.owner.NickName, playermanager.PlayeraTeam));
        TotalPlayers.text = (PlayerObjects.Count - 1).ToString();
    }

    /// <summary>
    /// When a removal leaves exactly one registered player, this client wins. An unknown ID removes
    /// nothing and cannot trigger the win.
    /// </summary>
    public void RemovePlayerFromList(string playerID)
    {
        bool removed = PlayerObjects.Remove(playerID);
        TotalPlayers.text = (PlayerObjects.Count - 1).ToString();
        if (removed && PlayerObjects.Count == 1)
        {
            GameWin();
        }
    }

    public GameObject GetAttackerObject(string attackerID)
    {
        return PlayerObjects[attackerID].gameObject;
    }

    /// <summary>
    /// Online kill path: the count rises on this client, PlayerKilled runs on every client, and the
    /// log line is added here.
    /// </summary>
    public void IncreaseKills(string attackerID, string killedName)
    {
        PlayerObjects[attackerID].IncreaseKills();
        PlayerObjects[attackerID].PhotonView.RPC("PlayerKilled", PhotonTargets.All, killedName);
        UpdateLog(PlayerObjects[attackerID].PhotonView.owner.NickName, killedName);
    }

    /// <summary>
    /// Same as IncreaseKills, but it calls PlayerKilledOffline directly instead of sending an RPC.
    /// </summary>
    public void IncreaseKillsOffline(string attackerID, string killedName)
    {
        PlayerObjects[attackerID].IncreaseKills();
        PlayerObjects[attackerID].PlayerKilledOffline(killedName);
        UpdateLog(PlayerObjects[attackerID].PhotonView.owner.NickName, killedName);
    }

    #endregion

    #region </_GameLog_/>
    /// <summary>
    /// Lines accumulate, and each call schedules ResetLog in 3 seconds. The first ResetLog to run
    /// clears every line, including lines added less than 3 seconds before.
    /// </summary>
    public void UpdateLog(string attackerName, string killedName)
    {
        string message = "<color=#bf2424>" + killedName + "</color> Killed by <color=#bf2424>" + attackerName + "</color>\n";
        GameLog.text += message.ToUpper();
        Invoke("ResetLog", 3f);
    }

    void ResetLog()
    {
        GameLog.text = string.Empty;
    }
    #endregion

    #region </_GameState_/>
    public void GameLoose()
    {
        UIObjects.GameLoose.SetActive(true);
        UIObjects.GameStateObj.SetActive(true);
        AdsManager.ShowAdvertisement(2, "GamePlay");
    }

    public void GameWin()
    {
        // Coins are added and progress saved before the win screen appears.
        SaveData.Instance.Coins += 2000;
        GDK_SaveLoad.SaveProgress();
        UIObjects.GameWin.SetActive(true);
        UIObjects.GameStateObj.SetActive(true);
        AdsManager.ShowAdvertisement(2, "GamePlay");
    }

    public void LeaveGame()
    {
        PhotonNetwork.LeaveRoom();
        PhotonNetwork.Disconnect();
        PhotonNetwork.LoadLevel("MainMenu");
    }
    #endregion

    #region </_Photon-CallBacks_/>
    public override void OnDisconnectedFromPhoton()
    {
        // Losing the Photon connection during a match is shown as a loss.
        GameLoose();
    }

    public override void OnPhotonPlayerDisconnected(PhotonPlayer other)
    {
        string message = "<color=#bf2424>" + other.NickName + "</color> Left the battle\n";
        GameLog.text += message.ToUpper();


        // The leaver's ID matches the owner ID that PlayerManager registered under, so this
        // removal can end the match.
        RemovePlayerFromList(other.ID.ToString());
        if (PhotonNetwork.isMasterClient)
        {
            Debug.Log("OnPhotonPlayerConnected isMasterClient " + PhotonNetwork.isMasterClient);
        }
    }

    #endregion

    /// <summary>
    /// Name and team of a player, captured once at registration. Entries are not removed when the
    /// player leaves.
    /// </summary>
    [System.Serializable]
    public class PlayerData
    {
        public string PlayerName;
        public Teams PlayerTeam;

        public PlayerData(string playerName, Teams playerTeam)
        {
            PlayerName = playerName;
            PlayerTeam = playerTeam;
        }
    }
}
