namespace BaseEngine
{
    // A module (device, plugin, remote) of the engine and whether it is on.
    public class ModuleInfo
    {
        public string ID;
        public bool bEnabled;
    }
}
