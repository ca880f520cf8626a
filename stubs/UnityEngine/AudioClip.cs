// Stand-in for the Unity engine: AudioClip, a blank placeholder with a name.
namespace UnityEngine
{
    public class AudioClip : Object
    {
    }
}
