// Stand-in for the Unity engine: UI Text.
namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = string.Empty;
    }
}
