// Stand-in for Photon PUN (classic): the hidden per-frame handler that serializes observed components.
using UnityEngine;

internal class PhotonHandler : MonoBehaviour
{
    static PhotonHandler instance;

    internal static void Ensure()
    {
        if (instance == null)
        {
            GameObject holder = new GameObject("PhotonMono");
            DontDestroyOnLoad(holder);
            instance = holder.AddComponent<PhotonHandler>();
        }
    }

    void Update()
    {
        foreach (PhotonView view in FindObjectsOfType<PhotonView>())
        {
            if (view.isMine)
            {
                PhotonStream stream = new PhotonStream(true, null);
                Serialize(view, stream);
                view.Sent = stream.ToArray();
            }
            else if (view.Incoming != null)
            {
                Serialize(view, new PhotonStream(false, view.Incoming));
                view.Incoming = null;
            }
        }
    }

    static void Serialize(PhotonView view, PhotonStream stream)
    {
        foreach (Component component in view.ObservedComponents)
        {
            if (component is IPunObservable observed)
            {
                observed.OnPhotonSerializeView(stream, new PhotonMessageInfo());
            }
        }
    }
}
