using System;

namespace UIC.Managers
{
    // The kinds of input the device has.
    public static class InputTypeManager
    {
        // A remote control (or keyboard) is used: the focused item is shown.
        public static bool bRcPressent = false;

        private static bool _bTouchPressent = false;

        // Raised when a touch screen comes or goes.
        public static event Action TouchPresentChanged;

        // The device has a touch screen.
        public static bool bTouchPressent
        {
            get { return _bTouchPressent; }
            set
            {
                if (_bTouchPressent == value)
                    return;
                _bTouchPressent = value;
                TouchPresentChanged?.Invoke();
            }
        }

        // The device's display format says what input it has: a TV has a remote control, a phone or tablet a touch screen.
        public static void OnDisplayFormat(EDisplayFormat format)
        {
            switch (format)
            {
                case EDisplayFormat.TV:
                case EDisplayFormat.TV_16_9:
                    bRcPressent = true;
                    break;
                case EDisplayFormat.Phone:
                case EDisplayFormat.Iphone6p:
                case EDisplayFormat.Tablet:
                    bTouchPressent = true;
                    break;
            }
        }

        // Text is typed on a hardware keyboard (no touch screen): no on-screen keyboard.
        public static bool IsNotNeedVirtualKeyboardForCurrentMode()
        {
            return !bTouchPressent;
        }
    }
}
