// Stand-in for Photon PUN (classic): Photon.PunBehaviour and its callbacks.
namespace Photon
{
    /// <summary>
    /// Only these six of PUN's callbacks exist here; OnLeftRoom and the others are not declared.
    /// </summary>
    public class PunBehaviour : MonoBehaviour
    {
        public virtual void OnConnectedToMaster()
        {
        }

        public virtual void OnPhotonRandomJoinFailed(object[] codeAndMsg)
        {
        }

        public virtual void OnPhotonCreateRoomFailed(object[] codeAndMsg)
        {
        }

        public virtual void OnJoinedRoom()
        {
        }

        public virtual void OnDisconnectedFromPhoton()
        {
        }

        public virtual void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer)
        {
        }
    }
}
