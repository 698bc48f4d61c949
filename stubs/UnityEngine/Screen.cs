// Stand-in for UnityEngine's Screen (engine not available here): a fixed 1280 x 720 landscape
// screen.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
    }
}
