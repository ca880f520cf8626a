// Stand-in for Photon PUN (classic): a room on the in-process game server.
using System.Collections.Generic;
using ExitGames.Client.Photon;

public class Room
{
    internal readonly List<PhotonPlayer> players = new List<PhotonPlayer>();

    internal Room(string name, RoomOptions options)
    {
        RoomOptions set = options ?? new RoomOptions();
        Name = name;
        IsOpen = set.IsOpen;
        MaxPlayers = set.MaxPlayers;
        CustomProperties = set.CustomRoomProperties ?? new Hashtable();
        PropertiesListedInLobby = set.CustomRoomPropertiesForLobby;
    }

    public string Name { get; }
    public int PlayerCount => players.Count;
    public int MaxPlayers { get; set; }
    public bool IsOpen { get; set; }
    public Hashtable CustomProperties { get; }
    internal string[] PropertiesListedInLobby { get; }
}
