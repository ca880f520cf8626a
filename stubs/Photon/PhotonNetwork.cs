// Stand-in for Photon PUN (classic): PhotonNetwork, the client and an in-process game server.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class PhotonNetwork
{
    public static bool autoJoinLobby;
    public static bool automaticallySyncScene;
    public static readonly NetworkingPeer networkingPeer = new NetworkingPeer();

    static readonly List<Room> rooms = new List<Room>();
    static bool online;
    static int lastPlayerId = 1;
    internal static int lastViewId;

    public static bool offlineMode { get; set; }
    public static bool connected => offlineMode || online;
    public static bool isMasterClient => offlineMode || (room != null && room.players[0] == player);
    public static Room room { get; private set; }
    public static PhotonPlayer player { get; private set; } = new PhotonPlayer(1, "Player1");

    /// <summary>
    /// autoJoinLobby and the game version are ignored here: OnConnectedToMaster always follows,
    /// whereas PUN with autoJoinLobby set joins the lobby and calls OnJoinedLobby instead.
    /// </summary>
    public static void ConnectUsingSettings(string gameVersion)
    {
        online = true;
        Answer(b => b.OnConnectedToMaster());
    }

    public static void Disconnect()
    {
        LeaveRoom();
        online = false;
        offlineMode = false;
        PhotonHandler.answers.Clear();
        Send(b => b.OnDisconnectedFromPhoton());
    }

    // Matches only properties that the room lists in the lobby; the code asks for any max players (0).
    public static void JoinRandomRoom(ExitGames.Client.Photon.Hashtable expectedCustomRoomProperties, byte expectedMaxPlayers)
    {
        Room found = rooms.Find(r => r.IsOpen && (r.MaxPlayers == 0 || r.PlayerCount < r.MaxPlayers)
            && expectedCustomRoomProperties.All(p => System.Array.IndexOf(r.PropertiesListedInLobby, p.Key) >= 0 && Equals(r.CustomProperties[p.Key], p.Value)));
        if (found == null)
        {
            Answer(b => b.OnPhotonRandomJoinFailed(new object[] { 32760, "No match found" }));
        }
        else
        {
            Join(found);
        }
    }

    public static void CreateRoom(string roomName)
    {
        CreateRoom(roomName, null, null);
    }

    public static void CreateRoom(string roomName, RoomOptions options, TypedLobby typedLobby)
    {
        if (roomName != null && rooms.Exists(r => r.Name == roomName))
        {
            Answer(b => b.OnPhotonCreateRoomFailed(new object[] { 32766, "A game with this name already exists" }));
            return;
        }
        // A null name stays null here, where PUN makes up a unique name, and no OnCreatedRoom
        // callback is sent ahead of OnJoinedRoom as PUN does.
        Room created = new Room(roomName, options);
        if (!offlineMode)
        {
            rooms.Add(created);
        }
        Join(created);
    }

    static void Join(Room joined)
    {
        joined.players.Add(player);
        room = joined;
        Answer(b => b.OnJoinedRoom());
    }

    public static void LeaveRoom()
    {
        LeaveRoom(true);
    }

    /// <summary>
    /// becomeInactive is ignored and no OnLeftRoom callback goes out, though PUN calls OnLeftRoom
    /// after leaving.
    /// </summary>
    public static void LeaveRoom(bool becomeInactive)
    {
        if (room == null)
        {
            return;
        }
        room.players.Remove(player);
        if (room.PlayerCount == 0)
        {
            rooms.Remove(room);
        }
        room = null;
    }

    public static void LoadLevel(string levelName)
    {
        SceneManager.LoadScene(levelName);
    }

    public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, byte group)
    {
        return InstantiateFor(player, prefabName, position, rotation);
    }

    public static void Destroy(GameObject targetGo)
    {
        Object.Destroy(targetGo);
    }

    public static PhotonPlayer AddRemotePlayer(string nickName)
    {
        PhotonPlayer added = new PhotonPlayer(++lastPlayerId, nickName);
        room.players.Add(added);
        return added;
    }

    public static GameObject InstantiateFor(PhotonPlayer owner, string prefabName, Vector3 position, Quaternion rotation)
    {
        return Engine.Instantiate(Resources.Load<GameObject>(prefabName), position, rotation, copy =>
        {
            foreach (PhotonView view in copy.GetComponentsInChildren<PhotonView>())
            {
                view.owner = owner;
                view.viewID = ++lastViewId;
            }
        });
    }

    public static void RemoveRemotePlayer(PhotonPlayer remote)
    {
        room.players.Remove(remote);
        foreach (PhotonView view in Object.FindObjectsOfType<PhotonView>())
        {
            if (view.owner == remote)
            {
                Object.Destroy(view.gameObject);
            }
        }
        Send(b => b.OnPhotonPlayerDisconnected(remote));
    }

    public static void LoseConnection()
    {
        Disconnect();
    }

    public static void Reset()
    {
        rooms.Clear();
        room = null;
        online = false;
        offlineMode = false;
        lastPlayerId = 1;
        lastViewId = 0;
        player = new PhotonPlayer(1, "Player1");
        PhotonHandler.answers.Clear();
    }

    // The game server answers on a later frame; offline, the answer comes at once.
    static void Answer(System.Action<Photon.PunBehaviour> callback)
    {
        if (offlineMode)
        {
            Send(callback);
        }
        else
        {
            PhotonHandler.Later(() => Send(callback));
        }
    }

    /// <summary>
    /// Only PunBehaviour subclasses hear callbacks here; PUN classic sends them as messages to
    /// every MonoBehaviour that declares the method.
    /// </summary>
    static void Send(System.Action<Photon.PunBehaviour> callback)
    {
        foreach (Photon.PunBehaviour behaviour in Object.FindObjectsOfType<Photon.PunBehaviour>())
        {
            callback(behaviour);
        }
    }
}
