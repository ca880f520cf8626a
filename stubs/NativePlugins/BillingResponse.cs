// Stand-in for Voxel Busters Native Plugins: a store's answer that arrives on the next frame, as a real store's comes later.
using System;
using UnityEngine;

namespace VoxelBusters.NativePlugins
{
    public class BillingResponse : MonoBehaviour
    {
        Action answer;

        public static void Later(Action answer)
        {
            new GameObject("BillingResponse").AddComponent<BillingResponse>().answer = answer;
        }

        void Update()
        {
            answer();
            Destroy(gameObject);
        }
    }
}
