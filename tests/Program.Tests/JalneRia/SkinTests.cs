/*
 * Tests of skin files, colour schemes, background gradients, OSD transparency and UI image lookup.
 * Each test writes .skin files into its own temp folder, which is set as SkinManager.g_SkinFolder,
 * and chooses one through Options.SkinFileName. After each change it calls ApplySkinAndTheme, then
 * reads the results from the static MyColors, Dimentions, WFBackgroudManager and UIImages. The
 * constructor resets every option and flag these tests touch. Dispose applies no skin again,
 * restores the folder and deletes the temp files, because all this state outlives a test.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading;
using CPC.Managers;
using JalneRia;
using PriroRel.Code;
using UIC;
using UIC.Managers;
using Xamarin.Forms;
using Xunit;

namespace Program.Tests.JalneRia
{
    // Skins, colour schemes, backgrounds and UI images, joined as the program joins them:
    // SkinManagerForms._m applies the skin, then the colour scheme (AppWindowsManagerForms.ApplySkinAndTheme).
    public class SkinTests : IDisposable
    {
        /// <summary>
        /// A new GUID per test instance keeps each test's skin files apart.
        /// </summary>
        readonly string _Skins = Path.Combine(Path.GetTempPath(), "progtv-skins-" + Guid.NewGuid().ToString("N"));
        readonly string _OldSkinFolder = SkinManager.g_SkinFolder;

        public SkinTests()
        {
            Directory.CreateDirectory(_Skins);
            SkinManager.g_SkinFolder = _Skins;
            Options.ColorScheme = Options.EColorScheme.Classic;
            Options.SkinFileName = "";
            // -1 leaves the transparency to the skin or the scheme. A set value such as 0x40
            // overrides both (see OsdTransparencyFromOptionsThenScheme).
            Options.OsdTransparency = -1;
            Options.bHiContrastFocus = false;
            InputTypeManager.bRcPressent = false;
            CPC.Customization.GlobalUI.bTransparentUiBackground = false;
            // Removes any reset counter left by an earlier test.
            UIImages.OnResetCache = null;
        }

        public void Dispose()
        {
            Options.SkinFileName = "";
            // Applying no skin makes the next test start from scheme colours.
            SkinManagerForms._m.ApplySkin();
            SkinManager.g_SkinFolder = _OldSkinFolder;
            Directory.Delete(_Skins, true);
        }

        static void ApplySkinAndTheme()
        {
            SkinManagerForms._m.ApplySkin();
            // The skin is applied first and the scheme after it. Dark and DarkGray count as dark,
            // Light counts as light, and the focus flag is passed too. The app background colour
            // is set last, from what both left.
            MyColors.OnColorScheme(Options.ColorScheme == Options.EColorScheme.Dark || Options.ColorScheme == Options.EColorScheme.DarkGray,
                Options.bHiContrastFocus, Options.ColorScheme == Options.EColorScheme.Light);
            SkinManagerForms._m.UpdateAppBackgroudColor();
        }

        void UseSkin(string name, params string[] lines)
        {
            // The option names the file inside the skin folder, and the lines are written as
            // given.
            File.WriteAllLines(Path.Combine(_Skins, name), lines);
            Options.SkinFileName = name;
        }

        static string OriginalImages => Path.Combine(Tools.MyFolders.GetApplicationPath().GetPath(), "Skins", "original");

        [Fact]
        public void ApplySkinReadsItsLinesThenNoSkinGoesBackToTheScheme()
        {
            // A line starting with # is passed over, so MainColor comes from the second line. A
            // line with no '=' is passed over too, and the skin still applies.
            UseSkin("blue.skin",
                "#MainColor=#FFFF0000",
                "MainColor = #FF112233",
                "LeftRightBorder=13",
                "BGGradientColor1=#FF405060",
                "BGCenterX=0.5",
                "OsdTransparency=#80",
                "ImageFileName=back.png",
                "a line without a value");
            // SecondColor starts as red to show that applying replaces it with white at alpha 208,
            // though the skin does not name it.
            MyColors.SecondColor = Color.Red;
            ApplySkinAndTheme();

            Assert.True(SkinManager.g_bSkinMode);
            Assert.Equal("#FF112233", MyColors.MainColor.ToHex());
            Assert.Equal(Color.FromRgba(255, 255, 255, 208), MyColors.SecondColor);
            Assert.Equal(13, Dimentions.LeftRightBorder);
            Assert.Equal(0.5f, WFBackgroudManager.g_CenterX);
            // "#80" is read as hex, so 0x80 = 128. The left panel follows the OSD value.
            Assert.Equal(0x80, WFBackgroudManager.GetOsdTransparency());
            Assert.Equal(0x80, WFBackgroudManager.GetLeftPanelTransparency());
            Assert.Equal("back.png", UIImages.BackgroundImageFileName);
            // The image folder is the skin folder plus the skin's name without ".skin": blue.skin
            // gives <folder>/blue.
            Assert.Equal(Path.Combine(_Skins, "blue"), UIImages.UIImageFolder);
            // Here the app background colour comes from BGGradientColor1.
            Assert.Equal("#FF405060", MyColors.AppBackgroundColor.ToHex());

            // the next skin has none of the first's background values
            UseSkin("plain.skin", "MainColor=#FF000000");
            ApplySkinAndTheme();
            // Values the next skin leaves out do not carry over: transparency falls back to 0xC0,
            // and the background colour to default(Color).
            Assert.Equal(0xC0, WFBackgroudManager.GetOsdTransparency());
            Assert.Equal(default(Color), MyColors.AppBackgroundColor);

            // A skin file that does not exist turns skin mode off and brings back the scheme
            // defaults: white main colour, border 8, centre X 0.8, no background image, and the
            // Skins/original folder under the application path.
            Options.SkinFileName = "missing.skin";
            ApplySkinAndTheme();

            Assert.False(SkinManager.g_bSkinMode);
            Assert.Equal(Color.White, MyColors.MainColor);
            Assert.Equal(8, Dimentions.LeftRightBorder);
            Assert.Equal(0.8f, WFBackgroudManager.g_CenterX);
            Assert.Equal("", UIImages.BackgroundImageFileName);
            Assert.Equal(OriginalImages, UIImages.UIImageFolder);
        }

        [Fact]
        public void SkinLinesWithEmptyOrMalformedValuesDoNotStopTheSkin()
        {
            // Every line but the last has an empty or malformed value, and the last good line must
            // still apply.
            UseSkin("bad.skin",
                "MainColor=",
                "SecondColor=#GG0000",
                "BGCenterX=abc",
                "LeftRightBorder=",
                "BGCenterY=1,5",
                "ThirdColor=#FF010203");
            ApplySkinAndTheme();

            Assert.True(SkinManager.g_bSkinMode);
            Assert.Equal("#FF010203", MyColors.ThirdColor.ToHex());
            // "abc" gives 0, "1,5" gives 1.5 (the comma is read as the decimal point), and an
            // empty border gives 0.
            Assert.Equal(0f, WFBackgroudManager.g_CenterX);
            Assert.Equal(1.5f, WFBackgroudManager.g_CenterY);
            Assert.Equal(0, Dimentions.LeftRightBorder);
        }

        [Fact]
        public void ColorSchemesGiveTheirColorsAndListItemsFollow()
        {
            // Scheme colours with no skin: Light first, then DarkGray with high-contrast focus,
            // then Red.
            Options.ColorScheme = Options.EColorScheme.Light;
            ApplySkinAndTheme();
            Assert.Equal(Color.Black, MyColors.MainColor);
            Assert.Equal(Color.FromUint(0xdfaaaaaa), MyColors.MouseOverColor);
            Assert.Equal(Color.FromUint(0x80707070), MyColors.FocusedColor);
            Assert.Equal(Color.FromRgba(255, 255, 255, 60), MyColors.VolumeBackground);

            Options.ColorScheme = Options.EColorScheme.DarkGray;
            Options.bHiContrastFocus = true;
            ApplySkinAndTheme();
            Assert.Equal(Color.White, MyColors.MainColor);
            Assert.Equal(Color.FromUint(0x20aaaaaa), MyColors.MouseOverColor);
            Assert.Equal(Color.FromUint(0xff000055), MyColors.FocusedColor);
            Assert.Equal(Color.FromRgba(255, 255, 255, 120), MyColors.VolumeBackground);

            Options.ColorScheme = Options.EColorScheme.Red;
            ApplySkinAndTheme();
            Assert.Equal(Color.FromUint(0xff303030), MyColors.FocusedColor);

            // With the arguments (true, true, true) the result is the pressed colour, (false,
            // true, true) gives the playback mark, and (false, true, false) gives transparent.
            Assert.Equal(MyColors.PressedColor, MyColors.GetListItemColor(true, true, true));
            Assert.Equal(MyColors.PlaybackChannelMarkInList, MyColors.GetListItemColor(false, true, true));
            Assert.Equal(MyColors.Transparent, MyColors.GetListItemColor(false, true, false));
            // With bRcPressent set, the (false, true, true) case gives the focus colour instead.
            InputTypeManager.bRcPressent = true;
            Assert.Equal(MyColors.FocusedColor, MyColors.GetListItemColor(false, true, true));
        }

        [Fact]
        public void ASkinKeepsItsFocusColorWhateverTheScheme()
        {
            // The skin's FocusedColor is kept even with high-contrast focus on, since the scheme
            // is applied after the skin.
            UseSkin("focus.skin", "FocusedColor=#FF00FF00");
            Options.bHiContrastFocus = true;
            ApplySkinAndTheme();
            Assert.Equal("#FF00FF00", MyColors.FocusedColor.ToHex());
        }

        static List<string> SaveExample()
        {
            // The current directory moves to a new temp folder while SaveExample runs and is
            // restored afterwards. The file is read back where Path.GetFullPath places
            // "d:\temp\demo.skin".
            string dir = Environment.CurrentDirectory;
            string tmp = Path.Combine(Path.GetTempPath(), "progtv-save-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(tmp);
            try
            {
                Environment.CurrentDirectory = tmp;
                WFSkinManager.SaveExample();
                return new List<string>(File.ReadAllLines(Path.GetFullPath("d:\\temp\\demo.skin")));
            }
            finally
            {
                Environment.CurrentDirectory = dir;
                Directory.Delete(tmp, true);
            }
        }

        [Fact]
        public void SavedSkinHoldsEveryKeyAndReadsBackTheSame()
        {
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            // de-DE uses a comma as the decimal mark, so the saved BGCenterX reads "0,25". Reading
            // it back must accept the comma.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                UseSkin("custom.skin", "MainColor=#FF112233", "BadSignalIndicator=#FF0000AA", "EditorDisabedTextColor=#80FFFFFF",
                    "BGGradientColor0=#FF010101", "BGGradientColor1=#FF020202", "BGGradientColor2=#FF030303",
                    "BGCenterX=0.25", "BGRadiusY=3.5", "OsdTransparency=#A0", "ChannelsItemsBorderDip=6");
                ApplySkinAndTheme();
                List<string> saved = SaveExample();

                Assert.Contains("BadSignalIndicator=#FF0000AA", saved);
                Assert.Contains("BGCenterX=0,25", saved);
                Assert.Contains("OsdTransparency=#A0", saved);
                // Every key=value line of the save must be accepted by one of the four ApplyValue
                // calls. Lines starting with # and lines with no '=' are skipped, and the key is
                // the failure message.
                foreach (string line in saved)
                {
                    int i = line.IndexOf('=');
                    if (i < 0 || line.StartsWith("#"))
                        continue;
                    string name = line.Substring(0, i), value = line.Substring(i + 1);
                    Assert.True(MyColors.ApplyValue(name, value) || Dimentions.ApplyValue(name, value)
                        || WFBackgroudManager.ApplyValue(name, value) || UIImages.ApplyValue(name, value), name);
                }

                Options.SkinFileName = "";
                ApplySkinAndTheme();
                // With no skin the save differs. Applying the saved lines as a skin must then give
                // an identical save, a full round trip.
                Assert.NotEqual(saved, SaveExample());

                UseSkin("saved.skin", saved.ToArray());
                ApplySkinAndTheme();
                Assert.Equal(saved, SaveExample());
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void GradientFollowsTheSchemeOrTheSkin()
        {
            Options.ColorScheme = Options.EColorScheme.Dark;
            ApplySkinAndTheme();
            // The Dark scheme gives three gradient colours with the requested alpha 0x80. The app
            // background is the middle colour, fully opaque.
            Assert.Equal(new[] { "#80606060", "#803D3D3D", "#800B0B0B" }, Array.ConvertAll(WFBackgroudManager.CreateGradientBackgroundColor(0x80), c => c.ToHex()));
            Assert.Equal("#FF3D3D3D", MyColors.AppBackgroundColor.ToHex());

            Options.ColorScheme = Options.EColorScheme.Day;
            ApplySkinAndTheme();
            Assert.Equal(new[] { "#FF004088", "#FF012552", "#FF020B26" }, Array.ConvertAll(WFBackgroudManager.CreateGradientBackgroundColor(255), c => c.ToHex()));

            UseSkin("grad.skin", "BGGradientColor0=#FF102030", "BGGradientColor1=#80405060", "BGGradientColor2=#FF708090");
            CPC.Customization.GlobalUI.bTransparentUiBackground = true;
            ApplySkinAndTheme();
            // Each skin colour's alpha is scaled by the argument: 0xFF with 0x80 gives 0x80, and
            // 0x80 gives 0x40. With bTransparentUiBackground set, the app background is
            // transparent.
            Assert.Equal(new[] { "#80102030", "#40405060", "#80708090" }, Array.ConvertAll(WFBackgroudManager.CreateGradientBackgroundColor(0x80), c => c.ToHex()));
            Assert.Equal(Color.Transparent, MyColors.AppBackgroundColor);
        }

        [Fact]
        public void OsdTransparencyFromOptionsThenScheme()
        {
            Options.ColorScheme = Options.EColorScheme.Light;
            ApplySkinAndTheme();
            // With the option at -1, Light gives 0xE0 and Green gives 0xC0, for both the OSD and
            // the left panel.
            Assert.Equal(0xE0, WFBackgroudManager.GetOsdTransparency());
            Assert.Equal(0xE0, WFBackgroudManager.GetLeftPanelTransparency());

            Options.ColorScheme = Options.EColorScheme.Green;
            ApplySkinAndTheme();
            Assert.Equal(0xC0, WFBackgroudManager.GetOsdTransparency());
            Assert.Equal(0xC0, WFBackgroudManager.GetLeftPanelTransparency());

            // A set option takes effect at once, without applying again.
            Options.OsdTransparency = 0x40;
            Assert.Equal(0x40, WFBackgroudManager.GetOsdTransparency());
            Assert.Equal(0x40, WFBackgroudManager.GetLeftPanelTransparency());
        }

        /// <summary>
        /// The cast fails unless the image comes from a file.
        /// </summary>
        static string FileOf(ImageSource source) => ((FileImageSource)source).File;

        [Fact]
        public void ImagesComeFromTheImageFolderAndStayCachedUntilReset()
        {
            int resets = 0;
            UIImages.OnResetCache = () => resets++;
            Directory.CreateDirectory(Path.Combine(_Skins, "pics"));
            // An empty file is enough, since only its path is checked.
            File.WriteAllText(Path.Combine(_Skins, "pics", "toolbar_record.png"), "");
            UseSkin("pics.skin", "MainColor=#FF000000");
            ApplySkinAndTheme();

            ImageSource record = UIImagesManager.MyImageFromResource("toolbar_record");
            Assert.Equal(Path.Combine(_Skins, "pics", "toolbar_record.png"), FileOf(record));
            // The second lookup returns the cached object. An empty name gives null. Applying the
            // skin reset the cache once.
            Assert.Same(record, UIImagesManager.MyImageFromResource("toolbar_record"));
            Assert.Null(UIImagesManager.MyImageFromResource(""));
            Assert.Equal(1, resets);

            Options.SkinFileName = "";
            ApplySkinAndTheme();
            // Applying again resets the cache again, so the next lookup builds a new source from
            // Skins/original.
            Assert.Equal(2, resets);
            ImageSource original = UIImagesManager.MyImageFromResource("toolbar_record");
            Assert.NotSame(record, original);
            Assert.Equal(Path.Combine(OriginalImages, "toolbar_record.png"), FileOf(original));
        }
    }
}
