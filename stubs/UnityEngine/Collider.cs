// Stand-in for the Unity engine: Collider, an upright capsule from the object's position up to its height.
namespace UnityEngine
{
    public class Collider : Behaviour
    {
        public float radius = 0.5f;
        public float height = 2f;
        public bool isTrigger;
    }
}
