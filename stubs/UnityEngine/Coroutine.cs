// Stand-in for the Unity engine: a running coroutine, with nested IEnumerators on a stack.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Coroutine
    {
        internal readonly MonoBehaviour owner;
        internal bool done;
        float resumeTime;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }

        internal bool Ready
        {
            get { return Time.time >= resumeTime; }
        }

        internal void Step()
        {
            while (stack.Count > 0)
            {
                IEnumerator top = stack.Peek();
                if (!top.MoveNext())
                {
                    stack.Pop();
                    continue;
                }
                if (top.Current is IEnumerator nested)
                {
                    stack.Push(nested);
                    continue;
                }
                // Any yielded value other than an IEnumerator or WaitForSeconds, a Coroutine
                // included, waits just one frame here, whereas Unity waits for a yielded Coroutine
                // to finish.
                if (top.Current is WaitForSeconds wait)
                {
                    resumeTime = Time.time + wait.seconds;
                }
                return;
            }
            done = true;
        }
    }
}
