using System.IO;
using System.Runtime.InteropServices;

namespace CommonWin32
{
    // Windows API helpers.
    public static class WinApiWrapper
    {
        [DllImport("kernel32", SetLastError = true, CharSet = CharSet.Unicode)]
        private static extern System.IntPtr LoadLibrary(string fileName);

        private static readonly string[] _FFmpegLibraries = { "avutil*.dll", "swresample*.dll", "swscale*.dll", "avcodec*.dll", "avformat*.dll", "avfilter*.dll", "avdevice*.dll" };

        // Loads the FFmpeg libraries of the folder (dependencies first), so that the engine finds them loaded.
        public static void PreloadFFmpeg(string folder)
        {
            if (!Directory.Exists(folder))
                return;
            foreach (var mask in _FFmpegLibraries)
                foreach (var file in Directory.GetFiles(folder, mask))
                    LoadLibrary(file);
        }
    }
}
