// Stand-in for the Unity engine: MonoBehaviour, the base of scripts, with coroutines and delayed calls.
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine(this, routine);
            coroutine.Step();
            if (!coroutine.done)
            {
                Engine.Coroutines.Add(coroutine);
            }
            return coroutine;
        }

        public void StopAllCoroutines()
        {
            Engine.Coroutines.RemoveAll(c => c.owner == (object)this);
        }

        public void Invoke(string methodName, float time)
        {
            Engine.Invokes.Add(new Engine.Invocation { target = this, method = methodName, time = Time.time + time });
        }
    }
}
