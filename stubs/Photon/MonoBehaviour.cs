// Stand-in for Photon PUN (classic): Photon.MonoBehaviour.
namespace Photon
{
    public class MonoBehaviour : UnityEngine.MonoBehaviour
    {
    }
}
