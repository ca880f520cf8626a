// Stand-in for the Unity engine: Resources, serving the prefabs the host registered.
namespace UnityEngine
{
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            return Engine.LoadPrefab(path) as T;
        }
    }
}
