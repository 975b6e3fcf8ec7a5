using System;
using System.IO;
using NoPCL;

namespace NoPCLImp
{
    // The platform's implementation of the portable file layer (NoPCL): on the desktop, the .NET file API.
    public static class NoPLCImpementation
    {
        public static bool IsInited { get; private set; }

        // The platform's parameter (a context on platforms that need one; null on the desktop).
        public static object PlatformParam { get; private set; }

        public static void Init(object platformParam)
        {
            PlatformParam = platformParam;
            IsInited = true;
        }
    }

    // How text files are written: (file name, text, append or new); set by the platform.
    public static class PclFileImp
    {
        public static Action<string, string, bool> SaveTextProc;
    }

    // A folder of the file system, with its sub-folders.
    public class PclFolderImp : PclFolder
    {
        public PclFolderImp(string path) : base(path)
        {
        }

        // The sub-folder of that name (not made when missing).
        public PclFolder OpenDirInfo(string name)
        {
            return new PclFolderImp(Path.Combine(_Path, name));
        }
    }
}
