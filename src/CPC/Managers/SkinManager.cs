using System.IO;

namespace CPC.Managers
{
    // The skins: skin mode is on while a skin file is applied; skins are files in the skins folder.
    public class SkinManager
    {
        public static bool g_bSkinMode = false;
        public static string g_SkinFolder = Path.Combine(Tools.MyFolders.GetApplicationPath().GetPath(), "Skins");
    }
}
