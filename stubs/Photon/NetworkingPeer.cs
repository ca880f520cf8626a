// Stand-in for Photon PUN (classic): the networking peer, only its region.
public class NetworkingPeer
{
    public string CloudRegion { get; } = "local";
}
