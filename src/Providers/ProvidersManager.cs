using Tools;

namespace Providers
{
    // The content providers' manager: their log (providers.log in the logs folder).
    public class ProvidersManager
    {
        public static ProvidersManager _m = new ProvidersManager();

        public Log g_Log = new Log(MyFolders.GetLogsPath(), "providers.log", true);
    }
}
