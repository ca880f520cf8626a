// Stand-in for Photon PUN (classic): PhotonView, ownership, RPCs on this process and sync buffers.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public enum PhotonTargets { All, Others, MasterClient }

public class PhotonView : MonoBehaviour
{
    public List<Component> ObservedComponents = new List<Component>();
    public object[] Sent;
    public object[] Incoming;

    public int viewID { get; set; }
    public PhotonPlayer owner { get; internal set; }
    public int ownerId => owner != null ? owner.ID : 0;
    public bool isMine => owner != null ? owner == PhotonNetwork.player : PhotonNetwork.isMasterClient;

    void Awake()
    {
        PhotonHandler.Ensure();
        if (viewID == 0)
        {
            viewID = ++PhotonNetwork.lastViewId;
        }
    }

    public void RPC(string methodName, PhotonTargets target, params object[] parameters)
    {
        // MasterClient runs the method here even when this client is not master, and Others
        // reaches no one, as no other client exists.
        if (target == PhotonTargets.Others)
        {
            return;
        }
        foreach (MonoBehaviour behaviour in GetComponents<MonoBehaviour>())
        {
            MethodInfo method = behaviour.GetType().GetMethod(methodName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            if (method != null && method.IsDefined(typeof(PunRPC), true))
            {
                method.Invoke(behaviour, parameters);
            }
        }
    }
}
