// Stand-in for Photon PUN (classic): marks a method callable through PhotonView.RPC.
[System.AttributeUsage(System.AttributeTargets.Method)]
public class PunRPC : System.Attribute
{
}
