using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using NoPCL;

namespace CPC
{
    // The platform's services the core uses, set by the platform's code at start (Win32PlatformDependedCodeManager.PreInit).
    public static partial class PlatformDepended
    {
        // The UI thread: runs actions on it.
        public static ISync Sync;

        // The files and folders of the platform.
        public static IFileSystem FileSystem;

        // The device: model, codecs.
        public static IPlatformDeviceInfo PlatformDeviceInfo;

        // The OS's scheduler, which wakes the app for a task.
        public static ISchedulerPlatformApi SchedulerPlatformApi;

        // The sound control of the platform.
        public static IAudioPlatformApi AudioPlatformApi;

        // Sleep, power-off, open URL.
        public static UIC.PlatformDepended.SystemFunctions SystemFunctions;

        // The dialogs the core asks for (tooltips).
        public static IDialogs Dialogs;

        // The licence and billing service.
        public static IAppBilling AppBilling;

        // Which player plays which kind of channel by default.
        public static DefImplementation.DefaultPlaybackSettings DefaultPlaybackSettings;

        public interface ISync
        {
            void UIRunAsync(Action action);

            // Runs the action on the UI thread and returns when it is done.
            void UIRunSyncAndWait(Action action);
        }

        public abstract class IFileSystem
        {
            public enum EFolderType
            {
                Record,
                Photo,
                Music,
                Screenshots
            }

            public abstract PclFolder GetDefaultAppDataFolder();
            public abstract PclFolder GetDefaultChannelLogoFolder();
            public abstract string GetDefaultFolder(EFolderType eFolderType);
            public abstract string GetDefaultLogsFolder();
            public abstract string GetDefaultScreenshotFolder();
            public abstract List<string> GetRecordDirectores();
            public abstract string[] GetRootFolders();
            public abstract string TryFindProgDVBFolder();

            // The folder recordings go to: the first one set, else the default record folder.
            public virtual string GetRecordDirectoryAndAsk()
            {
                var dirs = GetRecordDirectores();
                if (dirs != null && dirs.Count > 0)
                    return dirs[0];
                return GetDefaultFolder(EFolderType.Record);
            }

            // A file named by a content URI (Android's content://): none on this platform, so the name is a plain file.
            public virtual Stream OpenStreamForReadFromContentFile(string uri)
            {
                return File.Exists(uri) ? new FileStream(uri, FileMode.Open, FileAccess.Read) : null;
            }

            // Platforms that ask the user for storage access do it here; a desktop needs none.
            public virtual void RequestExternalStoragePermissionsIfNeed()
            {
            }
        }

        public abstract class IPlatformDeviceInfo
        {
            public abstract bool IsAc3PossibleForProgEngine();
            public abstract Engines.ProgEngine.ProgEngine.ECodecPossible GetCodecsPossible();
            public abstract string GetDeviceModelID();
            public abstract void AddOSInfo(StringBuilder sb, bool verbose);
        }

        public abstract class ISchedulerPlatformApi
        {
            public abstract bool AddSchedulerJobInOs(Scheduler.SchedulerItem item);
            public abstract bool DeleteSchedulerJobInOS(Scheduler.SchedulerItem item);
        }

        public abstract class IAudioPlatformApi
        {
            // At the start of the audio: the platform says how the volume is controlled.
            public abstract void OnStart(ref Engines.Audio.EControlType controlType);
        }

        public abstract class IDialogs
        {
            // A short text shown for a moment.
            public abstract void ShowTooltipDialog(string text);
        }

        // The base of the licence/billing service (the vendor's; a stand-in answers not paid).
        public abstract class IAppBilling
        {
        }

        public interface ILocalization
        {
            // The text of a localization file (name, ".txt" added when it has no extension), or null.
            string ReadLocalizationText(string name);

            string GetLocalRegion();
        }

        public static class DefImplementation
        {
            public class DefaultPlaybackSettings
            {
                public readonly BaseTypes.EPlayerWay DvbWay;
                public readonly BaseTypes.EPlayerWay IptvWay;
                public readonly BaseTypes.EPlayerWay LocalFileWay;
                public readonly bool bHardwareDecoding;

                public DefaultPlaybackSettings(BaseTypes.EPlayerWay dvbWay, BaseTypes.EPlayerWay iptvWay, BaseTypes.EPlayerWay localFileWay, bool hardwareDecoding)
                {
                    DvbWay = dvbWay;
                    IptvWay = iptvWay;
                    LocalFileWay = localFileWay;
                    bHardwareDecoding = hardwareDecoding;
                }
            }
        }
    }
}
