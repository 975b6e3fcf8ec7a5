using System;
using System.Collections.Generic;

namespace CPC.Customization
{
    // What a customer's build hides or sets by default (the customization names).
    public class BaseCustom
    {
        [Flags]
        public enum EHideFlags
        {
            None = 0,
            Network = 1,
            Power = 2,
            GuiSetup = 4,
            Help = 8,
            CaptionIndicatorButtons = 16
        }

        public enum EBool
        {
            always_stay_overscan_menu
        }
    }

    // The current customization: the standard program hides nothing and keeps the default values.
    public class Manager
    {
        public static Manager Current = new Manager();

        public BaseCustom.EHideFlags HideFlags = BaseCustom.EHideFlags.None;

        // The values a customization sets; the others are false.
        public readonly Dictionary<BaseCustom.EBool, bool> DefaultBoolValues = new Dictionary<BaseCustom.EBool, bool>();

        // True when any of the flags is hidden.
        public bool IsHide(BaseCustom.EHideFlags flags)
        {
            return (HideFlags & flags) != 0;
        }

        public bool GetDefault_BoolValue(BaseCustom.EBool id)
        {
            bool v;
            return DefaultBoolValues.TryGetValue(id, out v) && v;
        }
    }

    // The app's own header (menu bar and window buttons) over the main window.
    public class AppMainWindowManager
    {
        public static AppMainWindowManager _m = new AppMainWindowManager();

        private bool _bVisibleAppHeader;

        public event Action<bool> OnVisibleAppHeaderChanged;

        public bool bVisibleAppHeader
        {
            get { return _bVisibleAppHeader; }
            set
            {
                if (_bVisibleAppHeader == value)
                    return;
                _bVisibleAppHeader = value;
                OnVisibleAppHeaderChanged?.Invoke(value);
            }
        }
    }
}
