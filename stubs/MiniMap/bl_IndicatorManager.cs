// Stand-in for the damage-indicator asset: the local player's indicator toward the last attacker.
using UnityEngine;

public class bl_IndicatorManager : MonoBehaviour
{
    public Transform LocalPlayer;

    public Transform Attacker { get; internal set; }

    // Degrees in the x/z plane from LocalPlayer's forward to the attacker: 0 ahead, positive to the right.
    public float Angle
    {
        get
        {
            Vector3 to = Attacker.position - LocalPlayer.position;
            Vector3 forward = LocalPlayer.forward;
            float angle = (Mathf.Atan2(to.x, to.z) - Mathf.Atan2(forward.x, forward.z)) * Mathf.Rad2Deg;
            if (angle > 180f)
            {
                angle -= 360f;
            }
            else if (angle <= -180f)
            {
                angle += 360f;
            }
            return angle;
        }
    }
}
