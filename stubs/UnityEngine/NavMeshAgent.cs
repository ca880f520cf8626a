// Stand-in for the Unity engine: NavMeshAgent, walking straight toward its destination over open ground.
namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public bool isStopped;
        Vector3 destination;

        public Vector3 velocity { get; private set; }

        /// <summary>
        /// This is always true in this stub, unlike Unity, which reports whether the agent is
        /// placed on a NavMesh.
        /// </summary>
        public bool isOnNavMesh
        {
            get { return true; }
        }

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            return true;
        }

        void Update()
        {
            Vector3 way = destination - transform.position;
            way.y = 0f;
            float step = Mathf.Clamp(speed * Time.deltaTime, 0f, way.magnitude);
            velocity = isStopped ? Vector3.zero : way.normalized * (step / Time.deltaTime);
            transform.position += velocity * Time.deltaTime;
        }
    }
}
