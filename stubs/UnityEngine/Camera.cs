// Stand-in for the Unity engine: Camera.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        // The ray through the viewport's centre: from the camera along its forward.
        public Ray ViewportPointToRay(Vector3 position)
        {
            return new Ray(transform.position, transform.forward);
        }
    }
}
