// Stand-in for the vendor's licence/billing service of the Windows build (WinLicense; not to be had).
// Compiled into the program by src/Program.csproj, as its base is the program's own billing class.
// Plain: the app is never paid for, never licensed; nothing here buys or registers anything, and
// nothing sets it otherwise (Win32PlatformDependedCode registers it as CPC.PlatformDepended.AppBilling).
namespace UIC.PD.WinLicense
{
    class WinLicenseAppBilling : CPC.PlatformDepended.IAppBilling
    {
    }
}
