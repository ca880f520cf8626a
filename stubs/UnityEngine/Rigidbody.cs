// Stand-in for the Unity engine: Rigidbody (no simulation: nothing here needs one).
namespace UnityEngine
{
    public class Rigidbody : Component
    {
    }
}
