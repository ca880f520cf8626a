// Stand-in for the Unity engine: UI Image.
namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = new Color(1f, 1f, 1f);
        public float fillAmount = 1f;
    }
}
