using CPC.Engines.Settings;

namespace CPC.Engines
{
    // The engines' log: engine.log in the logs folder, on while CpcEnginesOptions.LogEnabled is.
    public static class Log
    {
        public static Tools.Log g_EngineLog = new Tools.Log(Tools.MyFolders.GetLogsPath(), "engine.log", CpcEnginesOptions.LogEnabled != ELogLevel.Off);

        public static void WriteLine(string text)
        {
            g_EngineLog.WriteLine(text);
        }

        // A piece of a line: the next Write or WriteLine goes on.
        public static void Write(string text)
        {
            g_EngineLog.WriteLineNoEOF(text);
        }
    }
}
