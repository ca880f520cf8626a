// Stand-in for Photon PUN (classic): a player in a room.
public class PhotonPlayer
{
    internal PhotonPlayer(int id, string nickName)
    {
        ID = id;
        NickName = nickName;
    }

    public int ID { get; }
    public string NickName { get; set; }
}
