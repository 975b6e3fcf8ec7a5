using System;
using System.Collections.Generic;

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

        // The engine's codecs of a type ("grph": the graph's), by id: the engine lists them a line each, "id=name".
        public void EnAPI_EnumCodecs(string type, Dictionary<string, string> res)
        {
            string list = _OsWrapper.EnAPI_EnumCodecs(type);
            if (string.IsNullOrEmpty(list))
                return;
            foreach (string line in list.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int eq = line.IndexOf('=');
                if (eq > 0)
                    res[line.Substring(0, eq)] = line.Substring(eq + 1);
                else
                    res[line] = line;
            }
        }
    }
}
