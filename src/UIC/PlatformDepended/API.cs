using System;

namespace UIC.PlatformDepended
{
    // The platform's services, set by the platform at start (Win32PlatformDependedCodeManager.PreInit).
    public static class API
    {
        public static IDisplayPlatformApi DisplayPlatformApi;
        public static IMenus Menus;
        public static IClipboard Clipboard;
        public static IAppResources AppResources;
        public static IFrameworkFunctions FrameworkFunctions;
        public static IPlatformDialogs PlatformDialogs;
        public static ILibVlc LibVlc;
        // The vendor's desktop program beside this one (ProgDVB).
        public static IProgDVB ProgDVB;
        public static IUiSounds UiSounds;

        // The OS's full-screen mode of a mobile device; a platform that has it sets the flags.
        public static class MobileFullscreenMode
        {
            public static bool bFullscreen = false;

            // The OS asks for padding around its cut-outs and bars (the safe area).
            public static bool bRequestSafeAreaPadding = false;

            public static bool IsFullscreen()
            {
                return bFullscreen;
            }

            public static bool IsRequestSafeAreaPadding()
            {
                return bRequestSafeAreaPadding;
            }
        }

        // The on-screen keyboard: shown for a text box, hidden when it is done.
        public static class VirtKeyboard
        {
            public static bool IsVisible { get; private set; }

            public static event Action<bool> OnKeyboardVisible;

            public static void ShowKeyboard(object keyboardObject)
            {
                SetVisible(true);
            }

            public static void HideKeyboard(object keyboardObject)
            {
                SetVisible(false);
            }

            // Hides the keyboard whoever opened it (activity null: the current one).
            public static void HideKeyboardForActivity(object activity)
            {
                SetVisible(false);
            }

            // The choice of keyboard: this platform has one, so the choice is made at once.
            public static void ShowPopupKeyboardTypeDialog(object model, bool bSearch, EventHandler onOK)
            {
                onOK?.Invoke(model, EventArgs.Empty);
            }

            private static void SetVisible(bool visible)
            {
                if (IsVisible == visible)
                    return;
                IsVisible = visible;
                OnKeyboardVisible?.Invoke(visible);
            }
        }
    }
}
