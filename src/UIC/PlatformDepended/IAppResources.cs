using System.IO;

namespace UIC.PlatformDepended
{
    // The app's package: its id.
    public class AppInfo
    {
        public string PackageName = "ProgTV";
    }

    // The app's resources: text files shipped with it, and its package info.
    public abstract class IAppResources
    {
        // The resource file (path with '/'), or null.
        public abstract Stream CreateStreamFromTextResources(string name);

        public virtual AppInfo GetAppInfo()
        {
            return new AppInfo();
        }
    }
}
