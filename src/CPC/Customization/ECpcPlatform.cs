// The platform enum goes by several names in the files (ECpcPlatform, CpcPlatformTypes, CpcPlatformEnum, CpcPlatform, Platforms, EFrameworkType): one enum, the others are aliases of it.
global using CpcPlatformTypes = CPC.Customization.ECpcPlatform;
global using CpcPlatformEnum = CPC.Customization.ECpcPlatform;
global using CpcPlatform = CPC.Customization.ECpcPlatform;
global using Platforms = CPC.Customization.ECpcPlatform;
global using EFrameworkType = CPC.Customization.ECpcPlatform;

namespace CPC.Customization
{
    // The platform (device family or framework) the program is built for.
    public enum ECpcPlatform
    {
        // The Windows desktop program (WPF).
        Win32 = 0,
        WWindows = Win32,
        WinUI3,
        NetCore,
        CpcX86,
        WEB,
        iOS,
        Major_iOS_Platform,
        Atv90,
        Era,
        Garrivan,
        Prinemex,
        Xiaomi_Mi_Box,
        ZTE_Open,
        Sir6071
    }
}
