// Stand-in for the damage-indicator asset: shows an attacker on the local player's indicator manager.
using UnityEngine;

public static class bl_IndicatorUtils
{
    public static void SetIndicator(GameObject attacker)
    {
        foreach (bl_IndicatorManager manager in Object.FindObjectsOfType<bl_IndicatorManager>())
        {
            if (manager.LocalPlayer != null)
            {
                manager.Attacker = attacker.transform;
                return;
            }
        }
    }
}
