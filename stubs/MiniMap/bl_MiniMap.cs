// Stand-in for the MiniMap asset: the minimap camera rig follows its target from above.
using UnityEngine;

public class bl_MiniMap : MonoBehaviour
{
    public Transform Target { get; private set; }

    public void SetTarget(GameObject target)
    {
        Target = target.transform;
    }

    private void LateUpdate()
    {
        if (Target == null)
        {
            return;
        }
        Vector3 p = Target.position;
        transform.position = new Vector3(p.x, transform.position.y, p.z);
    }
}
