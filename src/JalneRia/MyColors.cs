/*
 * Holds the app's palette as static Color fields that other code reads directly, plus a few
 * computed aliases that forward to other fields or managers. ResetValues2 fills most fields with
 * defaults for a light or dark background. OnColorScheme then overrides the focus and volume
 * colours for the contrast setting, unless skin mode is on. ApplyValue overwrites single fields by
 * name, and SaveToText writes the palette as name=hex lines under a "#colors" header using those
 * same names. Because the fields are shared process-wide, whichever of these methods runs last
 * decides a value.
 */
using System.Collections.Generic;
using CPC.Managers;
using UIC.Managers;
using Xamarin.Forms;

namespace JalneRia
{
  public class MyColors
  {
    /// <summary>
    /// High-contrast focus colour that OnColorScheme picks when blackOrGray is false; the field
    /// below is picked when it is true. Neither is saved by SaveToText or set by ApplyValue.
    /// </summary>
    private static Color FocusedColorForColor = ColorConv.FromUint(4281348144);
    private static Color FocusedColorForBlack = ColorConv.FromUint(4278190165);
    /// <summary>
    /// Set only by this initialiser in the code shown; ResetValues2, OnColorScheme and ApplyValue
    /// never assign it.
    /// </summary>
    public static Color AppBackgroundColor = Color.Gray;
    /// <summary>
    /// The aliases are expression-bodied, so each read returns the current value of the field they
    /// point at. For example, changing VolumeBackground also changes what OsdZoomBackgroundColor
    /// returns, with no extra code.
    /// </summary>
    public static Color OsdZoomBackgroundColor => MyColors.VolumeBackground;
    public static Color OsdZoomFrameColor => MyColors.VolumeFrame;
    public static Color OsdZoomValueColor => MyColors.VolumeValueBackground;
    public static Color PopupBorderColor2 => MyColors.TsScaleFrame;
    /// <summary>
    /// Asks WFBackgroudManager on every read instead of storing a value, so it is not part of the
    /// saved text and cannot be set through ApplyValue.
    /// </summary>
    public static Color PopupMenuBackgroundColor => WFBackgroudManager.GetPopupMenuBackgroundColor();
    /// <summary>
    /// The stored fields below hold default(Color) until ResetValues2 or ApplyValue assigns them.
    /// </summary>
    public static Color MainColor;
    public static Color DisabledMainColor;
    public static Color SecondColor;
    public static Color ThirdColor;
    public static Color ErrorColor;
    public static Color ScannerMark2;
    public static Color ProgressBarBackground;
    public static Color ProgressBarForeground;
    public static Color OSDTimeshiftBackground;
    public static Color OSDTextInfoBackground;
    public static Color OSDStateInChannelInfoBackground;
    public static Color VolumeBackgroundInMuteState;
    public static Color VolumeBackground;
    public static Color VolumeFrame;
    public static Color VolumeFrameInMute;
    public static Color VolumeValueBackground;
    public static Color FocusedColor;
    public static Color ActiveButNotFocusedColor;
    public static Color PressedColor;
    public static Color MouseOverColor;
    public static Color ButtonBackColor;
    public static Color TextButtonBackground;
    public static Color CurrentTimeLineInEpgGrid;
    public static Color DebugTransparent20;
    public static Color PopupDialogCaption;
    public static Color PopupDarkBackgroundOfOtherPartOfScreen;
    public static Color PlaybackChannelMarkInList;
    public static Color EpgPanelBackground;
    public static Color RadioButtonsPanel;
    public static Color RadioTopPanel;
    public static Color EditorBackColor;
    public static Color EditorDisabledBackColor;
    public static Color EditorDisabledTextColor;
    public static Color EditorTextColor;
    public static Color epg_day_header_back_color;
    public static Color epg_archive_mark_color;
    public static Color epg_list_record_mark_color;
    public static Color epg_list_reminder_mark_color;
    public static Color epg_grid_record_mark_color;
    public static Color epg_grid_reminder_mark_color;
    public static Color epg_grid_rect_color;
    public static Color epg_special_mark;
    public static Color EpgActiveButNotFocusedColor;
    public static Color portret_epg_div_color;
    public static Color GoodSignalColor;
    public static Color BadSignalColor;
    public static Color TsCursorNormalFrame;
    public static Color TsCursorNormalColor;
    public static Color TsCursorNormalDisabledFrame;
    public static Color TsCursorNormalDisabledColor;
    public static Color TsCursorTouchedFrame;
    public static Color TsCursorTouchedColor;
    public static Color TsTimerMarkerColor;
    public static Color TsScaleBufferFullness;
    public static Color TsScaleFrame;
    public static Color TsScaleBackground;
    public static Color TsScaleDisabledBackground;
    public static Color TsScaleDisabledFrame;
    public static Color TsScaleMouseOverFrame;
    public static Color TsScaleMouseOverBackground;
    public static Color ClockColor;

    /// <summary>
    /// Fixed colours read from Xamarin.Forms on each access; no name in ApplyValue can change them.
    /// </summary>
    public static Color Transparent => Color.Transparent;

    /// <summary>
    /// Uses the integer overload of Color.FromRgba, so each channel is 1 out of 255. The colour is
    /// nearly invisible, yet it is not the fully transparent value that Transparent returns.
    /// </summary>
    public static Color NearTransparentIfNeed => Color.FromRgba(1, 1, 1, 1);

    public static Color Black => Color.Black;

    public static Color White => Color.White;

    public static Color Red => Color.Red;

    public static Color Blue => Color.Blue;

    /// <summary>
    /// Chooses a list row background by priority: pressed first, then selected (which counts only
    /// while InputTypeManager.bRcPressent is true), then marked, otherwise transparent. Example: a
    /// row that is pressed and marked gets PressedColor. A selected, marked row with bRcPressent
    /// false gets PlaybackChannelMarkInList.
    /// </summary>
    public static Color GetListItemColor(bool isPressed, bool isSelected, bool isMarked)
    {
      if (isPressed)
        return PressedColor;
      // With bool operands, the non-short-circuit & evaluates both sides and gives the same result
      // as &&.
      if (InputTypeManager.bRcPressent & isSelected)
        return FocusedColor;
      if (isMarked)
        return PlaybackChannelMarkInList;
      return Transparent;
    }

    /// <summary>
    /// Changes only FocusedColor and VolumeBackground. Every other field keeps whatever
    /// ResetValues2 or ApplyValue last wrote.
    /// </summary>
    public static void OnColorScheme(bool blackOrGray, bool hiContrast, bool isWhiteBackground)
    {
      // In skin mode nothing is changed, so FocusedColor and VolumeBackground keep their earlier
      // values.
      if (SkinManager.g_bSkinMode)
        return;
      if (hiContrast)
      {
        // blackOrGray true selects FocusedColorForBlack; false selects FocusedColorForColor.
        FocusedColor = blackOrGray ? FocusedColorForBlack : FocusedColorForColor;
        // High contrast passes 120 as the last FromRgba argument; the normal branch below passes
        // 60 with the same first three arguments.
        VolumeBackground = ColorConv.FromRgba(byte.MaxValue, byte.MaxValue, byte.MaxValue, 120);
      }
      else
      {
        // One fixed packed value serves both blackOrGray cases when contrast is normal.
        FocusedColor = ColorConv.FromUint(2154852464U);
        VolumeBackground = ColorConv.FromRgba(byte.MaxValue, byte.MaxValue, byte.MaxValue, 60);
      }
    }

    /// <summary>
    /// Writes one "name=hex" line using Xamarin.Forms Color.ToHex, which gives "#AARRGGBB". For
    /// example, after ResetValues2 sets EditorBackColor to Color.White, this yields
    /// "EditorBackColor=#FFFFFFFF".
    /// </summary>
    private static void AddLine(List<string> text, string name, Color c)
    {
      text.Add(string.Format("{0}={1}", name, c.ToHex()));
    }

    /// <summary>
    /// Appends the palette to the caller's list: a "#colors" header, then name=value lines, with
    /// empty strings between groups. Each key must equal a case label in ApplyValue, or that value
    /// cannot be applied back by name. Renaming a key string here or there breaks text written
    /// before the change.
    /// </summary>
    public static void SaveToText(List<string> text)
    {
      text.Add("#colors");
      MyColors.AddLine(text, "MainColor", MainColor);
      MyColors.AddLine(text, "DisabledMainColor", DisabledMainColor);
      MyColors.AddLine(text, "SecondColor", SecondColor);
      MyColors.AddLine(text, "ThirdColor", ThirdColor);
      MyColors.AddLine(text, "ErrorColor", ErrorColor);
      text.Add("");
      MyColors.AddLine(text, "ProgressBarBackground", ProgressBarBackground);
      MyColors.AddLine(text, "ProgressBarForeground", ProgressBarForeground);
      MyColors.AddLine(text, "OSDTimeshiftBackground", OSDTimeshiftBackground);
      MyColors.AddLine(text, "OSDTextInfoBackground", OSDTextInfoBackground);
      MyColors.AddLine(text, "OSDStateInChannelInfoBackground", OSDStateInChannelInfoBackground);
      MyColors.AddLine(text, "VolumeBackgroundInMuteState", VolumeBackgroundInMuteState);
      MyColors.AddLine(text, "VolumeFrameInMute", VolumeFrameInMute);
      MyColors.AddLine(text, "VolumeBackground", VolumeBackground);
      MyColors.AddLine(text, "VolumeFrame", VolumeFrame);
      MyColors.AddLine(text, "VolumeValueBackground", VolumeValueBackground);
      text.Add("");
      MyColors.AddLine(text, "FocusedColor", FocusedColor);
      MyColors.AddLine(text, "ActiveButNotFocusedColor", ActiveButNotFocusedColor);
      text.Add("");
      MyColors.AddLine(text, "PressedColor", PressedColor);
      MyColors.AddLine(text, "MouseOverColor", MouseOverColor);
      MyColors.AddLine(text, "ButtonBackColor", ButtonBackColor);
      MyColors.AddLine(text, "TextButtonBackground", TextButtonBackground);
      text.Add("");
      MyColors.AddLine(text, "CurrentTimeLineInEpgGrid", CurrentTimeLineInEpgGrid);
      MyColors.AddLine(text, "PopupDialogCaption", PopupDialogCaption);
      MyColors.AddLine(text, "PlaybackChannelMarkInList", PlaybackChannelMarkInList);
      text.Add("");
      MyColors.AddLine(text, "EpgPanelBackground", EpgPanelBackground);
      MyColors.AddLine(text, "RadioButtonsPanel", RadioButtonsPanel);
      MyColors.AddLine(text, "RadioTopPanel", RadioTopPanel);
      text.Add("");
      MyColors.AddLine(text, "EditorBackColor", EditorBackColor);
      // These key strings spell "EditorDisabed", which matches the ApplyValue labels rather than
      // the field names; change both sides together.
      MyColors.AddLine(text, "EditorDisabedBackColor", EditorDisabledBackColor);
      MyColors.AddLine(text, "EditorDisabedTextColor", EditorDisabledTextColor);
      MyColors.AddLine(text, "EditorTextColor", EditorTextColor);
      text.Add("");
      MyColors.AddLine(text, "epg_day_header_back_color", epg_day_header_back_color);
      MyColors.AddLine(text, "epg_archive_mark_color", epg_archive_mark_color);
      MyColors.AddLine(text, "epg_list_record_mark_color", epg_list_record_mark_color);
      MyColors.AddLine(text, "epg_list_reminder_mark_color", epg_list_reminder_mark_color);
      MyColors.AddLine(text, "epg_grid_record_mark_color", epg_grid_record_mark_color);
      MyColors.AddLine(text, "epg_grid_reminder_mark_color", epg_grid_reminder_mark_color);
      MyColors.AddLine(text, "epg_special_mark", epg_special_mark);
      MyColors.AddLine(text, "EpgActiveButNotFocusedColor", EpgActiveButNotFocusedColor);
      MyColors.AddLine(text, "portret_epg_div_color", portret_epg_div_color);
      MyColors.AddLine(text, "GoodSignalColor", GoodSignalColor);
      // Written under the key "BadSignalIndicator", which ApplyValue maps back to the
      // BadSignalColor field.
      MyColors.AddLine(text, "BadSignalIndicator", BadSignalColor);
      text.Add("");
      MyColors.AddLine(text, "TsCursorNormalFrame", TsCursorNormalFrame);
      MyColors.AddLine(text, "TsCursorNormalColor", TsCursorNormalColor);
      MyColors.AddLine(text, "TsCursorNormalDisabledFrame", TsCursorNormalDisabledFrame);
      MyColors.AddLine(text, "TsCursorNormalDisabledColor", TsCursorNormalDisabledColor);
      MyColors.AddLine(text, "TsCursorTouchedFrame", TsCursorTouchedFrame);
      MyColors.AddLine(text, "TsCursorTouchedColor", TsCursorTouchedColor);
      MyColors.AddLine(text, "TsTimerMarkerColor", TsTimerMarkerColor);
      MyColors.AddLine(text, "TsScaleBufferFullness", TsScaleBufferFullness);
      MyColors.AddLine(text, "TsScaleFrame", TsScaleFrame);
      MyColors.AddLine(text, "TsScaleBackground", TsScaleBackground);
      MyColors.AddLine(text, "TsScaleDisabledBackground", TsScaleDisabledBackground);
      MyColors.AddLine(text, "TsScaleDisabledFrame", TsScaleDisabledFrame);
      MyColors.AddLine(text, "TsScaleMouseOverFrame", TsScaleMouseOverFrame);
      MyColors.AddLine(text, "TsScaleMouseOverBackground", TsScaleMouseOverBackground);
      MyColors.AddLine(text, "TsScaleMouseOverBackground", TsScaleMouseOverBackground);
      text.Add("");
      MyColors.AddLine(text, "ClockColor", ClockColor);
    }

    /// <summary>
    /// Restores defaults for a white background (isWhiteBack true) or a dark one. Only the six
    /// colours in the branches depend on the background; everything after them is set the same
    /// either way. Some fields are copied from MainColor, DisabledMainColor, ThirdColor or
    /// TsScaleBackground, so those sources are assigned first. Color is a struct, so each copy
    /// takes the value at that moment and does not follow later changes.
    /// </summary>
    public static void ResetValues2(bool isWhiteBack)
    {
      if (isWhiteBack)
      {
        // White background: MainColor, SecondColor and ThirdColor all get the same arguments (0,
        // 0, 0, 255).
        DisabledMainColor = ColorConv.FromRgba(96, 96, 96, 160);
        MainColor = ColorConv.FromRgba(0, 0, 0, byte.MaxValue);
        SecondColor = ColorConv.FromRgba(0, 0, 0, byte.MaxValue);
        ThirdColor = ColorConv.FromRgba(0, 0, 0, byte.MaxValue);
        // PressedColor gets the same packed value in both branches; only MouseOverColor differs
        // between them.
        PressedColor = ColorConv.FromUint(2158668458U);
        MouseOverColor = ColorConv.FromUint(3752503978U);
      }
      else
      {
        // Dark background: the three text colours share their first three arguments, and the last
        // one steps down from MainColor to ThirdColor: 255, 208, 160.
        DisabledMainColor = ColorConv.FromRgba(160, 160, 160, 160);
        MainColor = ColorConv.FromRgba(byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue);
        SecondColor = ColorConv.FromRgba(byte.MaxValue, byte.MaxValue, byte.MaxValue, 208);
        ThirdColor = ColorConv.FromRgba(byte.MaxValue, byte.MaxValue, byte.MaxValue, 160);
        PressedColor = ColorConv.FromUint(2158668458U);
        MouseOverColor = ColorConv.FromUint(548055722U);
      }
      ErrorColor = ColorConv.FromRgba(byte.MaxValue, 0, 0, byte.MaxValue);
      ProgressBarForeground = ColorConv.FromRgba(byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue);
      ScannerMark2 = ColorConv.FromRgba(byte.MaxValue, byte.MaxValue, byte.MaxValue, 30);
      ProgressBarBackground = ColorConv.FromUint(2155905152U);
      OSDTimeshiftBackground = ColorConv.FromTransparency(0.2);
      OSDTextInfoBackground = ColorConv.FromTransparency(0.2);
      OSDStateInChannelInfoBackground = ColorConv.FromTransparency(0.2);
      VolumeBackgroundInMuteState = ColorConv.FromUint(285212671U);
      VolumeFrameInMute = ColorConv.FromUint(1090519039U);
      // VolumeBackground and FocusedColor are also written by OnColorScheme outside skin mode.
      // Calling OnColorScheme after this method therefore replaces the two values set here.
      VolumeBackground = MyColors.Transparent;
      VolumeFrame = ColorConv.FromUint(3506438143U);
      VolumeValueBackground = ColorConv.FromUint(2701131775U);
      FocusedColor = ColorConv.FromUint(0U);
      ActiveButNotFocusedColor = ColorConv.FromUint(1621797546U);
      ButtonBackColor = ColorConv.FromRgba(0, 0, 0, 64);
      TextButtonBackground = ColorConv.FromTransparency(0.2);
      CurrentTimeLineInEpgGrid = ColorConv.FromUint(2164260863U);
      DebugTransparent20 = ColorConv.FromTransparency(0.2);
      PopupDialogCaption = ColorConv.FromTransparency(0.2);
      PlaybackChannelMarkInList = ColorConv.FromTransparency(0.2);
      EpgPanelBackground = ColorConv.FromTransparency(0.2);
      RadioButtonsPanel = ColorConv.FromTransparency(0.1);
      RadioTopPanel = ColorConv.FromTransparency(0.2);
      EditorBackColor = Color.White;
      EditorDisabledBackColor = Color.Gray;
      EditorDisabledTextColor = Color.Black;
      EditorTextColor = Color.Black;
      epg_day_header_back_color = ColorConv.FromUint(1084926634U);
      // Reuses the packed value given to PressedColor.
      epg_archive_mark_color = ColorConv.FromUint(2158668458U);
      epg_list_record_mark_color = ColorConv.FromUint(2164195328U);
      epg_list_reminder_mark_color = ColorConv.FromUint(2147548928U);
      epg_grid_record_mark_color = ColorConv.FromUint(553582592U);
      epg_grid_reminder_mark_color = ColorConv.FromUint(536936192U);
      epg_grid_rect_color = ColorConv.FromUint(805306368U);
      // Same packed value as VolumeBackgroundInMuteState.
      epg_special_mark = ColorConv.FromUint(285212671U);
      EpgActiveButNotFocusedColor = ColorConv.FromTransparency(0.2);
      portret_epg_div_color = Color.White;
      GoodSignalColor = Color.Green;
      BadSignalColor = Color.Red;
      TsCursorNormalFrame = MyColors.Transparent;
      TsCursorTouchedColor = MyColors.Transparent;
      // These are copies taken now. If ApplyValue later changes MainColor, TsCursorNormalColor and
      // TsCursorTouchedFrame keep the value copied here unless their own names are applied too.
      TsCursorNormalColor = MyColors.MainColor;
      TsCursorNormalDisabledFrame = MyColors.DisabledMainColor;
      TsCursorNormalDisabledColor = MyColors.DisabledMainColor;
      TsCursorTouchedFrame = MyColors.MainColor;
      TsTimerMarkerColor = MyColors.ThirdColor;
      TsScaleBufferFullness = ColorConv.FromRgba(byte.MaxValue, byte.MaxValue, byte.MaxValue, 80);
      TsScaleFrame = ColorConv.FromRgba(byte.MaxValue, byte.MaxValue, byte.MaxValue, 64);
      TsScaleBackground = ColorConv.FromRgba(byte.MaxValue, byte.MaxValue, byte.MaxValue, 16);
      TsScaleDisabledBackground = ColorConv.FromRgba(byte.MaxValue, byte.MaxValue, byte.MaxValue, 16);
      TsScaleDisabledFrame = MyColors.DisabledMainColor;
      TsScaleMouseOverFrame = ColorConv.FromRgba(byte.MaxValue, byte.MaxValue, byte.MaxValue, 128);
      // Must come after the TsScaleBackground assignment above; placed earlier, it would copy the
      // previous value.
      TsScaleMouseOverBackground = MyColors.TsScaleBackground;
      PopupDarkBackgroundOfOtherPartOfScreen = ColorConv.FromRgba(0, 0, 0, 150);
      // Copies ThirdColor. On a dark background that is the variant with 160 as its last argument;
      // on a white one it is the same as MainColor.
      ClockColor = MyColors.ThirdColor;
    }

    /// <summary>
    /// Parses value with ColorConv.FromHex into the one field that name selects, then returns true.
    /// An unknown name returns false and changes nothing. Matching is exact and case-sensitive,
    /// because C# string switches compare ordinally. Only the named field changes; fields that
    /// ResetValues2 copied from it keep their old copies.
    /// </summary>
    public static bool ApplyValue(string name, string value)
    {
      switch (name)
      {
        case "MainColor":
          MyColors.MainColor = ColorConv.FromHex(value);
          return true;
        case "DisabledMainColor":
          MyColors.DisabledMainColor = ColorConv.FromHex(value);
          return true;
        case "SecondColor":
          MyColors.SecondColor = ColorConv.FromHex(value);
          return true;
        case "ThirdColor":
          MyColors.ThirdColor = ColorConv.FromHex(value);
          return true;
        case "ErrorColor":
          MyColors.ErrorColor = ColorConv.FromHex(value);
          return true;
        case "ProgressBarForeground":
          MyColors.ProgressBarForeground = ColorConv.FromHex(value);
          return true;
        case "ProgressBarBackground":
          MyColors.ProgressBarBackground = ColorConv.FromHex(value);
          return true;
        case "OSDTimeshiftBackground":
          MyColors.OSDTimeshiftBackground = ColorConv.FromHex(value);
          return true;
        case "OSDTextInfoBackground":
          MyColors.OSDTextInfoBackground = ColorConv.FromHex(value);
          return true;
        case "OSDStateInChannelInfoBackground":
          MyColors.OSDStateInChannelInfoBackground = ColorConv.FromHex(value);
          return true;
        case "VolumeBackgroundInMuteState":
          MyColors.VolumeBackgroundInMuteState = ColorConv.FromHex(value);
          return true;
        case "VolumeFrameInMute":
          MyColors.VolumeFrameInMute = ColorConv.FromHex(value);
          return true;
        case "VolumeBackground":
          MyColors.VolumeBackground = ColorConv.FromHex(value);
          return true;
        case "VolumeFrame":
          MyColors.VolumeFrame = ColorConv.FromHex(value);
          return true;
        case "VolumeValueBackground":
          MyColors.VolumeValueBackground = ColorConv.FromHex(value);
          return true;
        case "FocusedColor":
          MyColors.FocusedColor = ColorConv.FromHex(value);
          return true;
        case "ActiveButNotFocusedColor":
          MyColors.ActiveButNotFocusedColor = ColorConv.FromHex(value);
          return true;
        case "PressedColor":
          MyColors.PressedColor = ColorConv.FromHex(value);
          return true;
        case "MouseOverColor":
          MyColors.MouseOverColor = ColorConv.FromHex(value);
          return true;
        case "ButtonBackColor":
          MyColors.ButtonBackColor = ColorConv.FromHex(value);
          return true;
        case "TextButtonBackground":
          MyColors.TextButtonBackground = ColorConv.FromHex(value);
          return true;
        case "CurrentTimeLineInEpgGrid":
          MyColors.CurrentTimeLineInEpgGrid = ColorConv.FromHex(value);
          return true;
        case "PopupDialogCaption":
          MyColors.PopupDialogCaption = ColorConv.FromHex(value);
          return true;
        case "PlaybackChannelMarkInList":
          MyColors.PlaybackChannelMarkInList = ColorConv.FromHex(value);
          return true;
        case "EpgPanelBackground":
          MyColors.EpgPanelBackground = ColorConv.FromHex(value);
          return true;
        case "RadioButtonsPanel":
          MyColors.RadioButtonsPanel = ColorConv.FromHex(value);
          return true;
        case "RadioTopPanel":
          MyColors.RadioTopPanel = ColorConv.FromHex(value);
          return true;
        case "EditorBackColor":
          MyColors.EditorBackColor = ColorConv.FromHex(value);
          return true;
        // Both "Editor" keys keep the "Disabed" spelling that SaveToText writes, while they set
        // the correctly spelled fields.
        case "EditorDisabedBackColor":
          MyColors.EditorDisabledBackColor = ColorConv.FromHex(value);
          return true;
        case "EditorDisabedTextColor":
          MyColors.EditorDisabledTextColor = ColorConv.FromHex(value);
          return true;
        case "EditorTextColor":
          MyColors.EditorTextColor = ColorConv.FromHex(value);
          return true;
        case "epg_day_header_back_color":
          MyColors.epg_day_header_back_color = ColorConv.FromHex(value);
          return true;
        case "epg_archive_mark_color":
          MyColors.epg_archive_mark_color = ColorConv.FromHex(value);
          return true;
        case "epg_list_record_mark_color":
          MyColors.epg_list_record_mark_color = ColorConv.FromHex(value);
          return true;
        case "epg_list_reminder_mark_color":
          MyColors.epg_list_reminder_mark_color = ColorConv.FromHex(value);
          return true;
        case "epg_grid_record_mark_color":
          MyColors.epg_grid_record_mark_color = ColorConv.FromHex(value);
          return true;
        case "epg_grid_reminder_mark_color":
          MyColors.epg_grid_reminder_mark_color = ColorConv.FromHex(value);
          return true;
        case "epg_special_mark":
          MyColors.epg_special_mark = ColorConv.FromHex(value);
          return true;
        case "EpgActiveButNotFocusedColor":
          MyColors.EpgActiveButNotFocusedColor = ColorConv.FromHex(value);
          return true;
        case "portret_epg_div_color":
          MyColors.portret_epg_div_color = ColorConv.FromHex(value);
          return true;
        case "GoodSignalColor":
          MyColors.GoodSignalColor = ColorConv.FromHex(value);
          return true;
        // The key is "BadSignalIndicator", as SaveToText writes it, but the field it sets is
        // BadSignalColor.
        case "BadSignalIndicator":
          MyColors.BadSignalColor = ColorConv.FromHex(value);
          return true;
        case "TsCursorNormalFrame":
          MyColors.TsCursorNormalFrame = ColorConv.FromHex(value);
          return true;
        case "TsCursorNormalColor":
          MyColors.TsCursorNormalColor = ColorConv.FromHex(value);
          return true;
        case "TsCursorNormalDisabledFrame":
          MyColors.TsCursorNormalDisabledFrame = ColorConv.FromHex(value);
          return true;
        case "TsCursorNormalDisabledColor":
          MyColors.TsCursorNormalDisabledColor = ColorConv.FromHex(value);
          return true;
        case "TsCursorTouchedFrame":
          MyColors.TsCursorTouchedFrame = ColorConv.FromHex(value);
          return true;
        case "TsCursorTouchedColor":
          MyColors.TsCursorTouchedColor = ColorConv.FromHex(value);
          return true;
        case "TsTimerMarkerColor":
          MyColors.TsTimerMarkerColor = ColorConv.FromHex(value);
          return true;
        case "TsScaleBufferFullness":
          MyColors.TsScaleBufferFullness = ColorConv.FromHex(value);
          return true;
        case "TsScaleFrame":
          MyColors.TsScaleFrame = ColorConv.FromHex(value);
          return true;
        case "TsScaleBackground":
          MyColors.TsScaleBackground = ColorConv.FromHex(value);
          return true;
        case "TsScaleDisabledBackground":
          MyColors.TsScaleDisabledBackground = ColorConv.FromHex(value);
          return true;
        case "TsScaleDisabledFrame":
          MyColors.TsScaleDisabledFrame = ColorConv.FromHex(value);
          return true;
        case "TsScaleMouseOverFrame":
          MyColors.TsScaleMouseOverFrame = ColorConv.FromHex(value);
          return true;
        case "TsScaleMouseOverBackground":
          MyColors.TsScaleMouseOverBackground = ColorConv.FromHex(value);
          return true;
        case "ClockColor":
          MyColors.ClockColor = ColorConv.FromHex(value);
          return true;
        // Any other name returns false, including an empty string and names of fields such as
        // ScannerMark2 or epg_grid_rect_color.
        default:
          return false;
      }
    }
  }
}
