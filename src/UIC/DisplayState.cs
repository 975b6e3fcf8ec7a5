using System;
using System.Collections.Generic;
using UIC.AppWindows;

namespace UIC
{
    // The display: pixels per device-independent unit (1 until the platform sets it), the device's display format,
    // and per window (AppWindow.DisplayState) its size in dips and pixels and its orientation.
    public class DisplayState
    {
        public enum ESizeMode
        {
            normal,
            large
        }

        public static double Density = 1;

        // The platform's own density before the user's scaling.
        public static double OrigenalScaledDensity = 1;

        public static EDisplayFormat DisplayFormat2 = EDisplayFormat.Desktop;

        // The device is a desktop (set from the device's idiom).
        public static bool ForceIsDesktop = false;

        // The OS lets the user drag the window by its caption (a desktop).
        public static bool IsOsSupportedDragAndDropWnd => ForceIsDesktop || DisplayFormat2 == EDisplayFormat.Desktop;

        public static int DipToPixels(double dip)
        {
            return (int)Math.Round(dip * Density);
        }

        public static double PixelsToDip(double pixels)
        {
            return pixels / Density;
        }

        // The views that ask to keep the screen on; the platform is told when the first comes and the last goes.
        private static readonly HashSet<object> _KeepScreenOnOwners = new HashSet<object>();

        public static void SetKeepScreenOn(object owner, bool on)
        {
            bool before = _KeepScreenOnOwners.Count > 0;
            if (on)
                _KeepScreenOnOwners.Add(owner);
            else
                _KeepScreenOnOwners.Remove(owner);
            bool after = _KeepScreenOnOwners.Count > 0;
            if (before != after)
                PlatformDepended.API.DisplayPlatformApi?.KeepScreenOn(after);
        }

        // The menu's share of the window: of its width in landscape, of its height in portrait; one per menu kind and orientation.
        public const float DefaultLandscapeMenuShare = 0.3f;
        public const float DefaultPortraitMenuShare = 0.4f;
        private static readonly Dictionary<Tuple<object, bool>, float> _MenuShares = new Dictionary<Tuple<object, bool>, float>();

        public static float GetMenuWidth(AppWindow wnd, object key)
        {
            bool portrait = wnd.DisplayState.IsPortrait;
            float share;
            if (_MenuShares.TryGetValue(Tuple.Create(key, portrait), out share))
                return share;
            return portrait ? DefaultPortraitMenuShare : DefaultLandscapeMenuShare;
        }

        public static void SetMenuWidth(AppWindow wnd, object key, float share)
        {
            _MenuShares[Tuple.Create(key, wnd.DisplayState.IsPortrait)] = share;
        }

        // The window's size.
        public double ScreenWidthDip;
        public double ScreenHeightDip;
        public double ScreenWidthPixels;
        public double ScreenHeightPixels;

        public ESizeMode SizeMode = ESizeMode.normal;

        // The panels take the whole window on a small screen.
        public bool bForceAllScreenOnSmallScreen = false;

        // The window is wide enough for the extra panel beside the video.
        public bool bIsPossibleForExtWidthPanel = false;

        public event Action OnChangeOrientation;
        public event Action OnScreenSizeChanged;

        public bool IsPortrait => ScreenHeightDip > ScreenWidthDip;

        public bool IsMobilePortraitMode => IsPortrait && DisplayFormat2 == EDisplayFormat.Phone;

        // The window's display is set up again (the density may have changed): the pixel sizes from the dips.
        public void OnCreate()
        {
            ScreenWidthPixels = DipToPixels(ScreenWidthDip);
            ScreenHeightPixels = DipToPixels(ScreenHeightDip);
        }

        // The window has a new size (dips): OnScreenSizeChanged, and OnChangeOrientation when it turned.
        public void UpdateScreenSize(double width, double height)
        {
            bool wasPortrait = IsPortrait;
            bool changed = width != ScreenWidthDip || height != ScreenHeightDip;
            ScreenWidthDip = width;
            ScreenHeightDip = height;
            OnCreate();
            if (changed)
                OnScreenSizeChanged?.Invoke();
            if (wasPortrait != IsPortrait)
                OnChangeOrientation?.Invoke();
        }

        // The size is the same, its pixels may not be: computed again and told.
        public void UpdateScreenSize()
        {
            OnCreate();
            OnScreenSizeChanged?.Invoke();
        }
    }
}
