// Stand-in for Unity's Screen (UnityEngine): the game window's size and mode (1024x768, windowed, at
// start) and the display's modes; SetResolution and fullScreen (the game's or the host's) change them at the
// end of the frame, as in Unity.
namespace UnityEngine
{
    public static class Screen
    {
        // The display's modes, smallest first as Unity lists them; the last is the desktop's.
        static readonly int[,] modes = { { 640, 480 }, { 800, 600 }, { 1024, 768 }, { 1280, 720 }, { 1280, 1024 }, { 1920, 1080 } };

        public static int width { get; private set; } = 1024;
        public static int height { get; private set; } = 768;
        public static bool fullScreen { get { return full; } set { pendingFull = value; } }
        static bool full;
        static bool? pendingFull;
        static Resolution? pendingSize;
        public static bool showCursor { get; set; } = true;
        public static bool lockCursor { get; set; }

        static Resolution Mode(int w, int h) { return new Resolution { width = w, height = h, refreshRate = 60 }; }

        public static Resolution[] resolutions
        {
            get
            {
                Resolution[] list = new Resolution[modes.GetLength(0)];
                for (int i = 0; i < list.Length; i++) list[i] = Mode(modes[i, 0], modes[i, 1]);
                return list;
            }
        }

        // Fullscreen, the mode the game runs in; windowed, the desktop's.
        public static Resolution currentResolution
        {
            get { return fullScreen ? Mode(width, height) : Mode(modes[modes.GetLength(0) - 1, 0], modes[modes.GetLength(0) - 1, 1]); }
        }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            pendingSize = Mode(width, height);
            pendingFull = fullscreen;
        }

        // The end of the frame (Host.Frame, and Host.Reset for a new game): the last size and mode asked for.
        internal static void Apply()
        {
            if (pendingSize != null) { width = pendingSize.Value.width; height = pendingSize.Value.height; }
            if (pendingFull != null) full = pendingFull.Value;
            pendingSize = null;
            pendingFull = null;
        }
    }
}
