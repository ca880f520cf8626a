// Stand-in for Photon PUN (classic): options for a new room.
using ExitGames.Client.Photon;

public class RoomOptions
{
    public bool IsOpen { get; set; } = true;
    public byte MaxPlayers { get; set; }
    public Hashtable CustomRoomProperties { get; set; }
    public string[] CustomRoomPropertiesForLobby { get; set; } = new string[0];
    public bool CleanupCacheOnLeave { get; set; } = true;
}
