// Stand-in for the Unity engine: CharacterController, moved as asked and stopped by the ground at y = 0.
namespace UnityEngine
{
    public class CharacterController : Collider
    {
        public bool isGrounded { get; private set; }

        public void Move(Vector3 motion)
        {
            Vector3 position = transform.position + motion;
            isGrounded = position.y <= 0f;
            if (isGrounded)
            {
                position.y = 0f;
            }
            transform.position = position;
        }
    }
}
