/*
 * Drives matchmaking from the menu into a match. ConnectToServer shows the status panel and, for
 * vsAI, opens a local room in offline mode; for other modes it connects to the Photon cloud.
 * OnConnectedToMaster then joins a random room listed with the same GameMode. If that join fails,
 * CreateRoom makes a room named after the mode, and if that name is taken it asks for a
 * server-named room. Once a room is joined, WaitForPlayers counts down, restarting until
 * MinPlayersPerRoom are present, and StartBattle then closes the room and loads the gameplay
 * scene.
 */
using UnityEngine;

public class PUN_ConnectionManager : Photon.PunBehaviour {

    #region </_GameMode_/>
    /// <summary>
    /// Read from GameManager in Awake. It decides offline versus online play, the room name, the
    /// lobby filter and the room size.
    /// </summary>
    public gameModes GameMode;
    #endregion

    #region </_UI_/>
    [Header("UI Panels")]
    public GameObject ConnectionStatus;
    public Animator ConnectionStatusAnim;
    public UnityEngine.UI.Image ConnectionStatusIcon;
    public UnityEngine.UI.Text ConnectionStatusText;

    /// <summary>
    /// Indexed by processStatus order: 0 for Working, 1 for Failed and 2 for Complete, so at least
    /// three sprites are needed.
    /// </summary>
    public Sprite[] StatusIcons;
    public enum processStatus { Working, Failed, Complete }

    #endregion
    #region </_Checkers_/>
    /// <summary>
    /// Set by ConnectToServer and cleared by ConnectionFailed. OnConnectedToMaster only starts
    /// matchmaking while it is true.
    /// </summary>
    bool isConnecting;
    /// <summary>
    /// Once a named create fails this stays true for the life of the component, so every later
    /// CreateRoom asks for a server-named room.
    /// </summary>
    bool isRoomNameTaken;
    #endregion
    #region </_Server_/>

    [Header("Server Options")]
    public byte MinPlayersPerRoom = 2;
    /// <summary>
    /// Countdown in seconds for WaitForPlayers. It is reset to 10 whenever the wait restarts or the
    /// connection is aborted.
    /// </summary>
    private float WaitTime = 10f;

    string _gameVersion = "1.0";
    #endregion

    private void Awake()
    {
        // Matchmaking calls JoinRandomRoom straight from the master server, so the lobby is not
        // joined on connect.
        PhotonNetwork.autoJoinLobby = false;
        // Lets PhotonNetwork.LoadLevel in StartBattle bring every client in the room to the same
        // scene.
        PhotonNetwork.automaticallySyncScene = true;
        ConnectionStatus.SetActive(false);
        // GameManager.Instance must already exist when this Awake runs.
        GameMode = GameManager.Instance.Gamemode;
        
        if(GameMode.Equals(gameModes.vsAI))
        {
            MinPlayersPerRoom = 1;
        }
    }

    public void ConnectToServer()
    {
        ChangeProcessIcon(processStatus.Working);
        isConnecting = true;
        ConnectionStatus.SetActive(true);
        ProcessLog("Connecting to Server...Please Wait");
        // vsAI runs in Photon offline mode, where the Offline room is created locally and
        // OnJoinedRoom follows as it would for a real room.
        if(GameMode.Equals(gameModes.vsAI))
        {
            PhotonNetwork.offlineMode = true;
            PhotonNetwork.LeaveRoom();
            PhotonNetwork.CreateRoom("Offline");
        }
        else
        {
            PhotonNetwork.offlineMode = false;
            // Online play connects with the project's Photon settings, and matchmaking continues
            // in OnConnectedToMaster.
            PhotonNetwork.ConnectUsingSettings(_gameVersion);
        }
    }

    //aborts connectiong and resets the values
    public void AbortConnection()
    {
        // Clearing isConnecting first means a master-server callback that arrives later will not
        // start matchmaking.
        ConnectionFailed();
        WaitTime = 10f;
        // Stops a running WaitForPlayers so it can neither restart nor start the battle after the
        // abort.
        StopAllCoroutines();
        PhotonNetwork.LeaveRoom();
        PhotonNetwork.Disconnect();
    }

    /// <summary>
    /// After a 2 second pause, counts WaitTime down by frame time and refreshes the label every
    /// frame. At zero it either restarts itself or starts the battle. Example: with
    /// MinPlayersPerRoom 2 and one player present, the label runs from 10 down to 0 and then starts
    /// over from 10.
    /// </summary>
    System.Collections.IEnumerator WaitForPlayers()
    {
        yield return new WaitForSeconds(2f);
        ChangeProcessIcon(processStatus.Working);
        // The cast truncates, so 9.7 seconds left shows as 9.
        ProcessLog("<color=#f7c82eff>(" + (int)WaitTime + " s)</color> Waiting for players..."
              + "<color=#f7c82eff>" + PhotonNetwork.room.PlayerCount + " player(s)</color> ready");

        while (WaitTime > 0)
        {
            WaitTime -= Time.deltaTime;
            ProcessLog("<color=#f7c82eff>(" + (int)WaitTime + " s)</color> Waiting for players..."
              + "<color=#f7c82eff>" + PhotonNetwork.room.PlayerCount + " player(s)</color> ready");
            yield return null;
        }

        // A new coroutine is started instead of looping, and this one then ends.
        if (PhotonNetwork.room.PlayerCount < MinPlayersPerRoom)
        {
            WaitTime = 10f;
            StartCoroutine(WaitForPlayers());
        }
        else if (WaitTime <= 0 && PhotonNetwork.room.PlayerCount >= MinPlayersPerRoom)
        {
            StartBattle();
        }
    }

    /// <summary>
    /// Closing the room stops further joins. CurrentPlayer is the selection index plus one, which
    /// PUN_NetworkManager later uses as the character number in the prefab path. A
    /// GDK_PlayerSelection must be present in the scene.
    /// </summary>
    private void StartBattle()
    {
        ProcessLog("Starting Battle...Please Wait");
        PhotonNetwork.room.IsOpen = false;
        GameManager.Instance.CurrentPlayer = FindObjectOfType<GDK_PlayerSelection>().currentPlayer + 1;
        PhotonNetwork.LoadLevel("GamePlay");
    }

    #region </_ConnectionStatus_/>

    /// <summary>
    /// Working turns the animator's Working flag on. Failed and Complete turn it off and differ
    /// only in the sprite.
    /// </summary>
    private void ChangeProcessIcon(processStatus status)
    {
        switch (status)
        {
            case processStatus.Working:
                ConnectionStatusAnim.SetBool("Working", true);
                ConnectionStatusIcon.sprite = StatusIcons[0];
                break;
            case processStatus.Failed:
                ConnectionStatusAnim.SetBool("Working", false);
                ConnectionStatusIcon.sprite = StatusIcons[1];
                break;
            case processStatus.Complete:
                ConnectionStatusAnim.SetBool("Working", false);
                ConnectionStatusIcon.sprite = StatusIcons[2];
                break;
        }
    }

    private void ProcessLog(string message)
    {
        // All status text is shown upper-cased.
        ConnectionStatusText.text = message.ToUpper();
    }


    #endregion

    private void ConnectionFailed()
    {
        isConnecting = false;
        ConnectionStatus.SetActive(false);
    }

    /// <summary>
    /// Called after a random join fails or a named create fails. The GameMode stored as a room
    /// property is what PUN_NetworkManager reads in the gameplay scene.
    /// </summary>
    void CreateRoom()
    {
        //creating hashtable to pass values to custom room options
        ExitGames.Client.Photon.Hashtable setTable = new ExitGames.Client.Photon.Hashtable();
        setTable["GameMode"] = GameMode;

        RoomOptions options = new RoomOptions();
        options.IsOpen = true;
        options.MaxPlayers = (byte)GetMaxPlayers();
        options.CustomRoomProperties = setTable;
        // Objects a player instantiated are removed from the room when that player leaves.
        options.CleanupCacheOnLeave = true;
        //the game mode is listed in the lobby so that random joins can match it
        options.CustomRoomPropertiesForLobby = new string[] { "GameMode" };
        //once the mode's name is taken, a null name lets the server name the room
        PhotonNetwork.CreateRoom(isRoomNameTaken ? null : GameMode.ToString(), options, null);
    }

    /// <summary>
    /// Returns 10 for FFA, TDM and CTF, 1 for vsAI, and 0 for any other mode.
    /// </summary>
    int GetMaxPlayers()
    {
        int _MaxPlayers = 0;
        switch (GameMode)
        {
            case gameModes.FFA:
                _MaxPlayers = 10;
                break;
            case gameModes.TDM:
                _MaxPlayers = 10;
                break;
            case gameModes.CTF:
                _MaxPlayers = 10;
                break;
            case gameModes.vsAI:
                _MaxPlayers = 1;
                break;
        }

        return _MaxPlayers;
    }

    #region </_Photon-CallBacks_/>
    public override void OnConnectedToMaster()
    {
        Debug.Log("Region:" + PhotonNetwork.networkingPeer.CloudRegion);
        if(isConnecting)
        {
            // Only rooms whose lobby-listed GameMode equals this mode match. The 0 max-player
            // filter accepts rooms of any size.
            PhotonNetwork.JoinRandomRoom(new ExitGames.Client.Photon.Hashtable { { "GameMode", GameMode } }, 0);
            ProcessLog("Searching for game");
        }
    }

    public override void OnPhotonRandomJoinFailed(object[] codeAndMsg)
    {
        Debug.Log("<Color=Red>OnPhotonRandomJoinFailed</Color>: Next -> Create a new Room");
        // No open room with this mode was found, so this client creates one and waits in it for
        // others.
        CreateRoom();
    }

    public override void OnPhotonCreateRoomFailed(object[] codeAndMsg)
    {
        Debug.Log("<Color=Red>OnPhotonCreateRoomFailed</Color>: Next -> Create a Room the server names");
        isRoomNameTaken = true;
        CreateRoom();
    }

    /// <summary>
    /// Also runs for the creator of a room and for the offline room. A room that is already full is
    /// closed at once so random joins skip it, which means vsAI's single-player room closes on
    /// entry.
    /// </summary>
    public override void OnJoinedRoom()
    {
        Debug.Log("<Color=Green>OnJoinedRoom</Color> with " + PhotonNetwork.room.PlayerCount + " Player(s)");
        ChangeProcessIcon(processStatus.Complete);
        ProcessLog("Game Found");


        if (PhotonNetwork.room.PlayerCount == GetMaxPlayers())
        {
            PhotonNetwork.room.IsOpen = false;
        }
        StartCoroutine(WaitForPlayers());
    }

    public override void OnDisconnectedFromPhoton()
    {
        Debug.Log("<Color=Red>OnDisconnectedFromPhoton</Color>");
        // The status panel stays visible showing the failed icon; it is not hidden here.
        ChangeProcessIcon(processStatus.Failed);
        ProcessLog("connection to server failed");
    }

    #endregion
}
