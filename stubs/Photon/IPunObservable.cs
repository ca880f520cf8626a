// Stand-in for Photon PUN (classic): a component synced through its PhotonView.
public interface IPunObservable
{
    void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info);
}
