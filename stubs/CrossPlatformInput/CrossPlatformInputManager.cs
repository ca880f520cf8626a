// Stand-in for Standard Assets' CrossPlatformInputManager: axes and buttons set by the host.
using System.Collections.Generic;
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        private static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        private static readonly Dictionary<string, int> pressedAtFrame = new Dictionary<string, int>();

        public static float GetAxis(string name)
        {
            return axes.TryGetValue(name, out float value) ? value : 0f;
        }

        public static bool GetButton(string name)
        {
            return pressedAtFrame.ContainsKey(name);
        }

        public static bool GetButtonDown(string name)
        {
            return pressedAtFrame.TryGetValue(name, out int frame) && Time.frameCount == frame + 1;
        }

        public static void SetAxis(string name, float value)
        {
            axes[name] = value;
        }

        public static void SetButtonDown(string name)
        {
            pressedAtFrame[name] = Time.frameCount;
        }

        public static void SetButtonUp(string name)
        {
            pressedAtFrame.Remove(name);
        }

        /// <summary>
        /// The public class has no such method; this one forgets every axis and button, so
        /// afterwards each axis reads 0 and no button reads as held or pressed.
        /// </summary>
        public static void Reset()
        {
            axes.Clear();
            pressedAtFrame.Clear();
        }
    }
}
