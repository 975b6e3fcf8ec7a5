using CPC.Managers;
using System;
using System.Collections.Generic;
using System.Linq;
using UIC;

namespace JalneRia
{
    class WFSkinManager : SkinManager
    {
        /// <summary>
        /// Hook that ApplySkin calls after loading; the base version does nothing.
        /// </summary>
        public virtual void UpdateAppBackgroudColor()
        {

        }




        /// <summary>
        /// apply - reset Local Resource
        /// </summary>
        public void ResetAllValues2()
        {
            // Resets everything first so that keys missing from the new skin fall back to defaults
            // and do not keep values from the previous skin.
            MyColors.ResetValues2(UIC.Options.ColorScheme == Options.EColorScheme.Light);
            UIC.Dimentions.ResetValues();
            WFBackgroudManager.ResetSkin();

            UIImagesManager.Reset();

        }
        public  void ApplySkin()
        {
            try
            {
                this.ResetAllValues2();
                // Becomes true only if the file exists and is read and parsed without throwing.
                g_bSkinMode = false;
                string fname = UIC.Options.SkinFileName;
                if (!string.IsNullOrEmpty(fname))
                {
                    string fform = System.IO.Path.Combine(g_SkinFolder, fname);
                    if (System.IO.File.Exists(fform))
                    {
                        // Images come from a folder beside the skin file that is named after it
                        // without its extension; "Blue.skin" uses the folder "Blue" in the same
                        // directory.
                        UIImages.UIImageFolder = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(fform), System.IO.Path.GetFileNameWithoutExtension(fname));
                        ParseText(System.IO.File.ReadAllLines(fform));
                        g_bSkinMode = true;
                    }
                }


                if (g_bSkinMode == false)
                {
                    UIImages.UIImageFolder = System.IO.Path.Combine( Tools.MyFolders.GetApplicationPath().GetPath() , "Skins", "original");
                }


                UpdateAppBackgroudColor();


            }
            catch { };

            // Runs even if loading threw, because the catch above swallows the exception.
            if (UIC.PlatformDepended.API.DisplayPlatformApi != null)
                UIC.PlatformDepended.API.DisplayPlatformApi.UpdateFontSize();
        }


        static void ParseText(string[] text)
        {
            foreach (string lin in text)
            {
                int ll = lin.IndexOf('=');
                // A line needs a non-empty key before '=' and must not start with '#', so "#app
                // background" and "=x" are skipped.
                if (ll > 0 && lin[0] != '#')
                {
                    string name = lin.Substring(0, ll).Trim();
                    string value = lin.Substring(ll + 1).Trim();

                    // Order matters: a key claimed by an earlier handler never reaches a later
                    // one, and UIImages receives whatever is left, with its result ignored.
                    if (MyColors.ApplyValue(name, value) == false )
                        if (UIC.Dimentions.ApplyValue(name, value) == false)
                            if (WFBackgroudManager.ApplyValue(name, value) == false)
                                UIC.UIImages.ApplyValue(name, value);
                }
            }
        }

        /// <summary>
        /// Writes background, colour and dimension values separated by blank lines; image entries
        /// are not included.
        /// </summary>
        public static void SaveExample()
        {
            List<string> text = new List<string>();

            WFBackgroudManager.SaveToText(text);
            text.Add("");
            MyColors.SaveToText(text);
            text.Add("");
            UIC.Dimentions.SaveToText(text);
            System.IO.File.WriteAllLines("d:\\temp\\demo.skin", text.ToArray());
        }
    }
}
