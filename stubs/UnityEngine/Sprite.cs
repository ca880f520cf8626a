// Stand-in for the Unity engine: Sprite, a blank placeholder with a name.
namespace UnityEngine
{
    public class Sprite : Object
    {
    }
}
