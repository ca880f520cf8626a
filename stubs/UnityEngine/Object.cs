// Stand-in for the Unity engine: Object, the base of everything the engine keeps; a destroyed one equals null.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        static int nextID;
        internal bool destroyed;
        readonly int instanceID = ++nextID;

        public virtual string name { get; set; }

        public int GetInstanceID()
        {
            return instanceID;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed;
            bool bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !(o is null) && !o.destroyed;
        }

        public static void Destroy(Object obj, float t = 0f)
        {
            Engine.DestroyLater(obj, t);
        }

        public static void DestroyImmediate(Object obj)
        {
            Engine.DestroyNow(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            // A child object marks its root as kept here, unlike Unity, which only warns and keeps
            // nothing when the object is not a root.
            GameObject go = target as GameObject ?? ((Component)target).gameObject;
            go.transform.root.gameObject.persistent = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            T[] found = FindObjectsOfType<T>();
            return found.Length > 0 ? found[0] : null;
        }

        /// <summary>
        /// Asking for GameObject gives an empty array here, because only components are collected,
        /// unlike Unity, which returns the active GameObjects.
        /// </summary>
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> found = new List<T>();
            foreach (GameObject go in Engine.Objects.ToArray())
            {
                if (go.activeInHierarchy)
                {
                    found.AddRange(go.GetComponents<T>());
                }
            }
            return found.ToArray();
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            if (original is GameObject go)
            {
                return Engine.Instantiate(go, position, rotation, null) as T;
            }
            Component c = (Component)(Object)original;
            int index = c.gameObject.components.IndexOf(c);
            return (T)(Object)Engine.Instantiate(c.gameObject, position, rotation, null).components[index];
        }
    }
}
