using System.Collections.Generic;
using BaseTypes;
using Tools;

namespace Providers
{
    // The content providers' manager: the providers there are, by the device their channels come on; their log (providers.log in the logs folder).
    public class ProvidersManager
    {
        public static ProvidersManager _m = new ProvidersManager();

        public Log g_Log = new Log(MyFolders.GetLogsPath(), "providers.log", true);

        private readonly List<Provider> _Providers = new List<Provider>();

        // The provider whose channels come on a device, or null (a tuner's channels).
        public Provider FindProviderForDeviceID(DeviceID devID)
        {
            lock (_Providers)
                return _Providers.Find(p => p.m_DevID.All == devID.All);
        }
    }
}
