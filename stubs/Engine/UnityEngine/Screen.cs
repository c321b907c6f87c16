// Stand-in for UnityEngine's Screen: a fixed portrait phone screen in pixels.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
    }
}
