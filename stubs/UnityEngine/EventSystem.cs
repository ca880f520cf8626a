// Stand-in for the Unity engine: the UnityEngine.EventSystems namespace, which PlayerInputs imports and does not use.
namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
    }
}
