// Stand-in for UnityEngine.Screen (Unity engine): the size of the player's window.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; } = 1920;
        public static int height { get; } = 1080;
    }
}
