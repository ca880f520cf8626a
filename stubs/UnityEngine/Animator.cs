// Stand-in for the Unity engine: Animator, its parameters and IK targets kept as plain state.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        Dictionary<string, float> floats = new Dictionary<string, float>();
        Dictionary<string, int> integers = new Dictionary<string, int>();
        Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public List<string> Triggers = new List<string>();
        public Vector3 LookAtPosition;
        public float LookAtWeight;

        public float GetFloat(string name)
        {
            float value;
            return floats.TryGetValue(name, out value) ? value : 0f;
        }

        public void SetFloat(string name, float value)
        {
            floats[name] = value;
        }

        public void SetFloat(string name, float value, float dampTime, float deltaTime)
        {
            floats[name] = dampTime > 0f ? Mathf.Lerp(GetFloat(name), value, deltaTime / dampTime) : value;
        }

        public bool GetBool(string name)
        {
            bool value;
            return bools.TryGetValue(name, out value) && value;
        }

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
        }

        public int GetInteger(string name)
        {
            int value;
            return integers.TryGetValue(name, out value) ? value : 0;
        }

        public void SetInteger(string name, int value)
        {
            integers[name] = value;
        }

        public void SetTrigger(string name)
        {
            // Triggers pile up here and are never consumed, whereas Unity clears a trigger once a
            // transition uses it.
            Triggers.Add(name);
        }

        public void SetLookAtPosition(Vector3 position)
        {
            LookAtPosition = position;
        }

        public void SetLookAtWeight(float weight, float bodyWeight, float headWeight, float eyesWeight, float clampWeight)
        {
            // Only the overall weight is kept; the body, head, eyes and clamp weights are ignored.
            LookAtWeight = weight;
        }
    }
}
