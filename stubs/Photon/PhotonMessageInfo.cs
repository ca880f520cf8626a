// Stand-in for Photon PUN (classic): info about a received message.
public struct PhotonMessageInfo
{
}
