// Stand-in for the Unity engine: CapsuleCollider.
namespace UnityEngine
{
    public class CapsuleCollider : Collider
    {
    }
}
