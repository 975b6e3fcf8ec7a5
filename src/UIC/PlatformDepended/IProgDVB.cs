using System.Collections.Generic;

namespace UIC.PlatformDepended
{
    // The vendor's desktop program (ProgDVB) beside this one, and the Windows codecs.
    public abstract class IProgDVB
    {
        public abstract bool ProgDVB_IsPossibleSwitch();
        public abstract void ProgDVB_Switch();
        public abstract void ProgDVB_UpdateControlsState();
        public abstract bool WinCodecs_ShowNativeCondecDialog(string caption, string id);
        public abstract Dictionary<string, string> WinCodecs_GetGraphCodecs();
    }
}
