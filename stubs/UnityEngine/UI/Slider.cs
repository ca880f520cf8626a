// Stand-in for the Unity engine: UI Slider.
namespace UnityEngine.UI
{
    public class Slider : Behaviour
    {
        public float maxValue = 1f;
        public float value;
    }
}
