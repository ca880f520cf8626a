// Stand-in for the Unity engine: Time, advanced by Engine.Frame.
namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float fixedDeltaTime { get; } = Engine.Step;
        public static int frameCount { get; internal set; }
    }
}
