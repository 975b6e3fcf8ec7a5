using System;
using System.Runtime.InteropServices;

namespace ProgDVBPlatformDependedCode
{
    // The display on Windows: no safe area, the format the idiom gives (desktop); keeping the screen on
    // asks Windows not to dim or sleep while on.
    class WpfDisplayPlatformApi : PriroRel.PlatformDependedCode.FtvDisplayPlatformApi
    {
        const uint ES_CONTINUOUS = 0x80000000;
        const uint ES_SYSTEM_REQUIRED = 0x00000001;
        const uint ES_DISPLAY_REQUIRED = 0x00000002;

        [DllImport("kernel32.dll")]
        static extern uint SetThreadExecutionState(uint esFlags);

        public override void KeepScreenOn(bool on)
        {
            SetThreadExecutionState(on ? ES_CONTINUOUS | ES_SYSTEM_REQUIRED | ES_DISPLAY_REQUIRED : ES_CONTINUOUS);
        }
    }

    // The clipboard on Windows.
    class WpfClipboard : UIC.PlatformDepended.IClipboard
    {
    }

    // The mouse on Windows (WPF): its position over a Forms view's native element, the cursor hidden or shown,
    // the resize cursor over the menu's edge.
    class WpfMouse : UIC.AppWindows.IAppMouseApi
    {
        public override double[] GetMousePosition(Xamarin.Forms.View view)
        {
            var element = Xamarin.Forms.Platform.WPF.Platform.GetRenderer(view)?.GetNativeElement() as System.Windows.IInputElement;
            if (element == null)
                return new double[] { -1, -1 };
            System.Windows.Point p = System.Windows.Input.Mouse.GetPosition(element);
            return new double[] { p.X, p.Y };
        }

        public override void Show()
        {
            System.Windows.Input.Mouse.OverrideCursor = null;
        }

        public override void Hide()
        {
            System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.None;
        }

        public override void SetResizeCursor(bool resize, bool portrait)
        {
            System.Windows.Input.Mouse.OverrideCursor = resize ? (portrait ? System.Windows.Input.Cursors.SizeNS : System.Windows.Input.Cursors.SizeWE) : null;
        }
    }
}
