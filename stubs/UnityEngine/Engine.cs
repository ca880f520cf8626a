// Stand-in for the Unity engine: the host's side of it (frames, scenes, prefabs, object lifecycle). Not part of Unity's API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal class Invocation
        {
            public MonoBehaviour target;
            public string method;
            public float time;
        }

        public const float Step = 0.02f;

        internal static List<GameObject> Objects = new List<GameObject>();
        internal static List<Coroutine> Coroutines = new List<Coroutine>();
        internal static List<Invocation> Invokes = new List<Invocation>();
        static List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
        static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static List<GameObject> built = new List<GameObject>();
        static int building;
        static string pendingScene;

        public static void RegisterScene(string name, Action build)
        {
            scenes[name] = build;
        }

        public static void RegisterPrefab(string path, Func<GameObject> build)
        {
            int mark = built.Count;
            building++;
            prefabs[path] = build();
            building--;
            foreach (GameObject go in built.GetRange(mark, built.Count - mark))
            {
                go.isAsset = true;
                Objects.Remove(go);
            }
            built.RemoveRange(mark, built.Count - mark);
        }

        internal static GameObject LoadPrefab(string path)
        {
            GameObject prefab;
            return prefabs.TryGetValue(path, out prefab) ? prefab : null;
        }

        internal static void LoadScene(string name)
        {
            pendingScene = name;
        }

        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds / Step); i++)
            {
                Frame();
            }
        }

        public static void Frame()
        {
            Time.frameCount++;
            // Every frame lasts exactly Step, so Time.deltaTime never varies, unlike Unity, where
            // it follows the real frame time.
            Time.deltaTime = Step;
            Time.time += Step;
            // Frame sends no FixedUpdate and advances physics once per frame, whereas Unity runs
            // FixedUpdate and physics on a separate fixed timestep.
            Physics.UpdateTriggers();

            List<Behaviour> live = Live();
            foreach (Behaviour b in live)
            {
                if (!b.started && IsLive(b))
                {
                    b.started = true;
                    Send(b, "Start");
                }
            }
            Call(live, "Update");

            foreach (Invocation invocation in Invokes.FindAll(i => i.time <= Time.time))
            {
                Invokes.Remove(invocation);
                if (invocation.target)
                {
                    Send(invocation.target, invocation.method);
                }
            }
            foreach (Coroutine coroutine in Coroutines.ToArray())
            {
                if (!coroutine.owner || !coroutine.owner.gameObject.activeInHierarchy)
                {
                    Coroutines.Remove(coroutine);
                }
                else if (coroutine.Ready && Coroutines.Contains(coroutine))
                {
                    coroutine.Step();
                    if (coroutine.done)
                    {
                        Coroutines.Remove(coroutine);
                    }
                }
            }
            foreach (Behaviour b in live)
            {
                // OnAnimatorIK goes every frame, for layer 0 only, to each script beside a live
                // Animator, whereas Unity calls it only for layers with IK Pass enabled.
                if (b is Animator && IsLive(b))
                {
                    foreach (MonoBehaviour script in b.GetComponents<MonoBehaviour>())
                    {
                        Send(script, "OnAnimatorIK", 0);
                    }
                }
            }
            Call(live, "LateUpdate");

            foreach (KeyValuePair<Object, float> entry in destroyQueue.FindAll(e => e.Value <= Time.time))
            {
                destroyQueue.Remove(entry);
                DestroyNow(entry.Key);
            }
            if (pendingScene != null)
            {
                string name = pendingScene;
                pendingScene = null;
                foreach (GameObject go in Objects.ToArray())
                {
                    if (go.transform.parent == null && !go.persistent)
                    {
                        DestroyNow(go);
                    }
                }
                Action build;
                if (scenes.TryGetValue(name, out build))
                {
                    Build(build);
                }
                else
                {
                    Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                }
            }
        }

        public static void Reset()
        {
            foreach (GameObject go in Objects.ToArray())
            {
                DestroyNow(go);
            }
            Objects.Clear();
            Coroutines.Clear();
            Invokes.Clear();
            destroyQueue.Clear();
            scenes.Clear();
            prefabs.Clear();
            built.Clear();
            building = 0;
            pendingScene = null;
            Time.time = 0f;
            Time.frameCount = 0;
            // Random restarts from seed 1 on every Reset, so runs repeat exactly; Unity seeds its
            // generator differently on each run.
            Random.random = new System.Random(1);
            Physics.inside.Clear();
        }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation, Action<GameObject> beforeWake)
        {
            GameObject copy = null;
            Build(() =>
            {
                Dictionary<Object, Object> map = new Dictionary<Object, Object>();
                copy = CloneTree(original, map);
                copy.name = original.name + "(Clone)";
                foreach (KeyValuePair<Object, Object> pair in map)
                {
                    if (pair.Key is Component c && !(c is Transform))
                    {
                        CopyFields(c, pair.Value, c.GetType(), typeof(Component), map);
                    }
                }
                copy.transform.position = position;
                copy.transform.rotation = rotation;
                beforeWake?.Invoke(copy);
            });
            return copy;
        }

        static void Build(Action build)
        {
            int mark = built.Count;
            building++;
            try
            {
                build();
            }
            finally
            {
                building--;
            }
            List<GameObject> made = built.GetRange(mark, built.Count - mark);
            built.RemoveRange(mark, built.Count - mark);
            if (building == 0)
            {
                foreach (GameObject go in made)
                {
                    Sync(go);
                }
            }
            else
            {
                built.AddRange(made);
            }
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(source.name) { tag = source.tag, layer = source.layer, active = source.active };
            go.transform.localPos = source.transform.localPos;
            go.transform.localRot = source.transform.localRot;
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (Component c in source.components)
            {
                if (!(c is Transform))
                {
                    map[c] = go.AddComponent(c.GetType());
                }
            }
            foreach (Transform child in source.transform.children)
            {
                CloneTree(child.gameObject, map).transform.SetParent(go.transform, false);
            }
            return go;
        }

        static void CopyFields(object source, object target, Type type, Type stop, Dictionary<Object, Object> map)
        {
            for (Type t = type; t != null && t != stop && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if ((field.IsPublic || field.IsDefined(typeof(SerializeFieldAttribute))) && !field.IsNotSerialized && !field.IsInitOnly)
                    {
                        field.SetValue(target, CloneValue(field.GetValue(source), map));
                    }
                }
            }
        }

        static object CloneValue(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o)
            {
                Object copy;
                return map.TryGetValue(o, out copy) ? copy : o;
            }
            if (value == null || value is string || value.GetType().IsValueType)
            {
                return value;
            }
            Type type = value.GetType();
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(CloneValue(array.GetValue(i), map), i);
                }
                return copy;
            }
            if (value is IList list && type.IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(type);
                foreach (object item in list)
                {
                    copy.Add(CloneValue(item, map));
                }
                return copy;
            }
            if (type.IsDefined(typeof(SerializableAttribute), false))
            {
                object copy = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
                CopyFields(value, copy, type, null, map);
                return copy;
            }
            // Other reference types, such as a Dictionary, end up shared by the original and the
            // clone; Unity does not serialize them, so its clone keeps the value from its own
            // field initializer.
            return value;
        }

        internal static void Created(GameObject go)
        {
            Objects.Add(go);
            if (building > 0)
            {
                built.Add(go);
            }
        }

        internal static void Sync(GameObject go)
        {
            if (building > 0 || go.isAsset)
            {
                return;
            }
            bool on = go.activeInHierarchy;
            foreach (Component c in go.components.ToArray())
            {
                if (on && !c.awoken && !c.destroyed)
                {
                    c.awoken = true;
                    Send(c, "Awake");
                }
                Refresh(c);
            }
            if (!on)
            {
                Coroutines.RemoveAll(c => c.owner.gameObject == (object)go);
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                Sync(child.gameObject);
            }
        }

        internal static void Refresh(Component c)
        {
            bool on = c.awoken && !c.destroyed && c.isEnabled && c.gameObject.activeInHierarchy && !c.gameObject.isAsset;
            if (on != c.enabledCalled)
            {
                c.enabledCalled = on;
                Send(c, on ? "OnEnable" : "OnDisable");
            }
        }

        internal static void DestroyLater(Object obj, float delay)
        {
            if (obj)
            {
                destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (!obj)
            {
                return;
            }
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToArray())
                {
                    DestroyNow(child.gameObject);
                }
                // No OnDestroy message is sent here; Unity calls OnDestroy on each destroyed
                // script after OnDisable.
                go.destroyed = true;
                Sync(go);
                Coroutines.RemoveAll(c => c.owner.gameObject == (object)go);
                foreach (Component c in go.components)
                {
                    c.destroyed = true;
                }
                go.transform.parentTransform?.children.Remove(go.transform);
                Objects.Remove(go);
            }
            else if (obj is Component c)
            {
                if (c is Transform)
                {
                    // Destroying a Transform silently does nothing here, whereas Unity refuses it
                    // with an error.
                    return;
                }
                c.destroyed = true;
                Refresh(c);
                Coroutines.RemoveAll(co => co.owner == (object)c);
                c.gameObject.components.Remove(c);
            }
            else
            {
                obj.destroyed = true;
            }
        }

        static bool IsLive(Behaviour b)
        {
            return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;
        }

        static List<Behaviour> Live()
        {
            List<Behaviour> live = new List<Behaviour>();
            foreach (GameObject go in Objects.ToArray())
            {
                if (go.activeInHierarchy)
                {
                    foreach (Component c in go.components)
                    {
                        if (c is Behaviour b && b.enabled && b.awoken)
                        {
                            live.Add(b);
                        }
                    }
                }
            }
            return live;
        }

        static void Call(List<Behaviour> live, string message)
        {
            foreach (Behaviour b in live)
            {
                if (IsLive(b))
                {
                    Send(b, message);
                }
            }
        }

        internal static void SendToObject(GameObject go, string message, object argument)
        {
            // A message that no script handles is dropped silently, whereas Unity's SendMessage
            // reports an error unless told a receiver is not required.
            foreach (MonoBehaviour script in go.GetComponents<MonoBehaviour>())
            {
                Send(script, message, argument);
            }
        }

        static void Send(Component target, string message, params object[] args)
        {
            string key = target.GetType().FullName + "." + message;
            MethodInfo method;
            if (!methods.TryGetValue(key, out method))
            {
                for (Type t = target.GetType(); method == null && t != typeof(Object); t = t.BaseType)
                {
                    method = Array.Find(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly), m => m.Name == message);
                }
                methods[key] = method;
            }
            int count = method == null ? -1 : method.GetParameters().Length;
            if (count != 0 && count != args.Length)
            {
                return;
            }
            try
            {
                // A message method declared as IEnumerator only has its iterator created and
                // dropped, so its body never runs; Unity starts such a Start as a coroutine.
                method.Invoke(target, count == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
        }
    }
}
