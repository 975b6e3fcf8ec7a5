/*
 * Implements the Windows file-system service. It installs the UTF-8 text writer used by the
 * portable file layer, lists record folders from settings, and resolves default folders for
 * recordings, pictures, music, channel logos and app data. The default record folder is chosen
 * once per instance and cached in _OldFodlersCheck, picking whichever candidate already holds
 * content. The app-data path is likewise resolved once and cached in _DataPath. The constructor
 * calls InitFileSystem, so creating an instance also replaces the global save procedure.
 */
using System;
using System.Collections.Generic;
using System.IO;
using NoPCLImp;

namespace ProgDVBPlatformDependedCode
{

    internal class Win32FileSystem : CPC.PlatformDepended.IFileSystem
    {
        /// <summary>
        /// Subfolder appended under the user's Videos and Pictures folders.
        /// </summary>
        private const string SubFolderName = "ProgTV";

        /// <summary>
        /// An empty string means the app-data path has not been resolved yet.
        /// </summary>
        private string _DataPath = "";

        public Win32FileSystem()
        {
            // Creating the service also resets the portable file layer and installs the save
            // procedure below.
            InitFileSystem();
        }

        public static void InitFileSystem()
        {
            NoPCLImp.NoPLCImpementation.Init(null);
            NoPCLImp.PclFileImp.SaveTextProc = iOsSimpleSaveTextProc;
        }

        /// <summary>
        /// Writes text as UTF-8, appending when isAppnedOrNew is true and truncating otherwise. Any
        /// I/O error is swallowed, so callers get no signal that the write failed.
        /// </summary>
        static void iOsSimpleSaveTextProc(string fname,  string text, bool isAppnedOrNew)
        {
            try
            {
                System.IO.FileMode mode_ = System.IO.FileMode.Create;
                if (isAppnedOrNew)
                    mode_ = System.IO.FileMode.Append | System.IO.FileMode.OpenOrCreate;
                else
                    mode_ = System.IO.FileMode.Create;
                using (var fs = new System.IO.FileStream(fname, mode_, System.IO.FileAccess.Write, System.IO.FileShare.Read))
                {
                    // The UTF-8 byte order mark is written only into an empty file, so appending
                    // to an existing file does not insert a second one.
                    if (fs.Length == 0)
                    {
                        fs.Write(new byte[] { 0xEF, 0xBB, 0xBF }, 0, 3);
                    }
                    var bytesOfText = System.Text.Encoding.UTF8.GetBytes(text);
                    fs.Write(bytesOfText, 0, bytesOfText.Length);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns up to two folders, primary first, skipping any that are unset or empty.
        /// </summary>
        public override List<string> GetRecordDirectores()
        {
            var res = new List<string>();

            var rset = CPC.Engines.Settings.EnginesSettings.Record;
            if (!String.IsNullOrEmpty(rset.m_Folder))
                res.Add(rset.m_Folder);
            if (!String.IsNullOrEmpty(rset.m_SecondFolder))
                res.Add(rset.m_SecondFolder);

            return res;
        }

        public override string GetRecordDirectoryAndAsk()
        {
            return base.GetRecordDirectoryAndAsk();
        }

        /// <summary>
        /// Cached record-folder choice: -1 unresolved, 0 the Videos subfolder, 1 the app-data
        /// Record folder.
        /// </summary>
        private int _OldFodlersCheck = -1;

        string GetDefaultRecordFolder()
        {
            var appDataPath = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyVideos), SubFolderName);
            var appDataPath2 = System.IO.Path.Combine(CPC.PlatformDepended.FileSystem.GetDefaultAppDataFolder().GetPath(), "Record");

            // In portable mode the app-data Record folder is used unless the Videos subfolder
            // already has content, in which case the choice is 0.
            if (CommonWin32.InstallationIni.GetDataPathMode(CommonWin32.CommonFunctions.GetMyRootPath()) == CommonWin32.InstallationIni.EDataFolderMode.Portable)
            {
                //В этом режиме оставим сохранения как раньше
                if (_OldFodlersCheck < 0)
                {
                    if (IsOldRecordFolderExists(appDataPath))
                        _OldFodlersCheck = 0;
                    else
                        _OldFodlersCheck = 1;
                }
            }
            // Otherwise (not portable) the Videos subfolder is used unless the app-data Record
            // folder already has content. For example, an existing Record folder containing one
            // file gives 1.
            if (_OldFodlersCheck<0)
            {
                //Если есть старые записи, запись будет как раньше, в папку д анных программы.
                if (IsOldRecordFolderExists(appDataPath2))
                    _OldFodlersCheck = 1;
                else
                    _OldFodlersCheck = 0;
            }

            if(_OldFodlersCheck==1)
                    return appDataPath2;

            return appDataPath;
        }

        public override String[] GetRootFolders()
        {
            // Drive roots such as "C:\".
            return System.IO.Directory.GetLogicalDrives();
        }

        /// <summary>
        /// Unknown folder types return an empty string; Screenshots maps to Pictures itself,
        /// without the subfolder that GetDefaultScreenshotFolder adds.
        /// </summary>
        public override string GetDefaultFolder(CPC.PlatformDepended.IFileSystem.EFolderType eFolderType)
        {
            switch (eFolderType)
            {
                case CPC.PlatformDepended.IFileSystem.EFolderType.Record:
                    return GetDefaultRecordFolder();
                case CPC.PlatformDepended.IFileSystem.EFolderType.Photo:
                    return System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyPictures);
                case CPC.PlatformDepended.IFileSystem.EFolderType.Music:
                    return System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyMusic);
                case CPC.PlatformDepended.IFileSystem.EFolderType.Screenshots:
                    return System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyPictures);
            }
            return "";
        }

        public override String GetDefaultScreenshotFolder()
        {
            return System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyPictures), SubFolderName);
        }

        /// <summary>
        /// True when the directory exists and contains at least one subdirectory or file; each loop
        /// returns on its first entry.
        /// </summary>
        private static bool IsOldRecordFolderExists(string path)
        {
            if (System.IO.Directory.Exists(path))
            {
                var dirs = System.IO.Directory.GetDirectories(path);
                foreach (var s in dirs)
                {
                    return true;
                }

                dirs = System.IO.Directory.GetFiles(path);
                foreach (var s in dirs)
                {
                    return true;
                }
            }

            return false;
        }

        public override String GetDefaultLogsFolder()
        {
            return null;
        }

        public override NoPCL.PclFolder GetDefaultChannelLogoFolder()
        {
            // Channel logos live in ChLogos under the executable's root path, not under the data
            // folder.
            return new NoPCLImp.PclFolderImp(CommonWin32.CommonFunctions.GetMyRootPath()).OpenDirInfo("ChLogos");
        }

        public override string TryFindProgDVBFolder()
        {
            return CommonWin32.CommonFunctions.TryFindProgDVBPath();
        }

        public override NoPCL.PclFolder GetDefaultAppDataFolder()
        {
            // Resolved on first use: a ForceDataFolder from the startup parameters wins, otherwise
            // the looked-up application data path is used. Each call returns a new folder object
            // over the cached path.
            if (_DataPath == "")
            {
                lock (_DataPath)
                {
                    if(UIC.LifeCycle.AppParamsProcessor._m.ForceDataFolder!=null)
                        _DataPath = UIC.LifeCycle.AppParamsProcessor._m.ForceDataFolder;
                    else
                        _DataPath = CommonWin32.CommonFunctions.LookApplicationDataPath();
                }
            }

            return new NoPCLImp.PclFolderImp(_DataPath);
        }
    }

}
