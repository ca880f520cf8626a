// Stand-in for Photon PUN (classic): the hidden per-frame handler that hands on the game server's answers and serializes observed components.
using System;
using System.Collections.Generic;
using UnityEngine;

internal class PhotonHandler : MonoBehaviour
{
    static PhotonHandler instance;
    internal static readonly List<Action> answers = new List<Action>();

    internal static void Ensure()
    {
        if (instance == null)
        {
            GameObject holder = new GameObject("PhotonMono");
            DontDestroyOnLoad(holder);
            instance = holder.AddComponent<PhotonHandler>();
        }
    }

    internal static void Later(Action answer)
    {
        Ensure();
        answers.Add(answer);
    }

    void Update()
    {
        Action[] due = answers.ToArray();
        answers.Clear();
        foreach (Action answer in due)
        {
            answer();
        }
        // Views are written or read every frame here, whereas PUN serializes at its own send rate;
        // owned views fill Sent and others read Incoming, so nothing leaves the process.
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
