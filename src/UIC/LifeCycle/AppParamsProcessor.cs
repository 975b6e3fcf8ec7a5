namespace UIC.LifeCycle
{
    // The application's start parameters: ForceDataFolder, if set, is the data folder to use.
    public class AppParamsProcessor
    {
        public static AppParamsProcessor _m = new AppParamsProcessor();

        public string ForceDataFolder = null;
    }
}
