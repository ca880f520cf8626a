// Stand-in for the MiniMap asset: an object's icon on the minimap.
using UnityEngine;

public class bl_MiniMapItem : MonoBehaviour
{
    public GameObject Icon;

    public void DestroyItem(bool immediate)
    {
        if (Icon == null)
        {
            return;
        }
        if (immediate)
        {
            DestroyImmediate(Icon);
        }
        else
        {
            Destroy(Icon);
        }
    }
}
