// Stand-in for the Unity engine: ParticleSystem; Play is counted, nothing is drawn.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public int PlayCount;

        public void Play()
        {
            PlayCount++;
        }
    }
}
