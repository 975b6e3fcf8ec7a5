namespace CPC.Engines.ProgEngine
{
    // The program's engine: it holds the platform's engine API (OsWrapper), on Windows DirectEngineAPI.
    public class EnginePlatformApiCPCImp
    {
        public static EnginePlatformApiCPCImp g_DefaultEnginePlatformApi;

        private readonly IEnginePlatformApi _OsWrapper;

        public EnginePlatformApiCPCImp(IEnginePlatformApi osWrapper)
        {
            _OsWrapper = osWrapper;
        }

        public IEnginePlatformApi OsWrapper { get { return _OsWrapper; } }
    }
}
