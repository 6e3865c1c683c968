// Stand-in for UnityEngine.Time (Unity engine): the clock that the host's frame loop advances.
namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
    }
}
