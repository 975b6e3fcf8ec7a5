namespace UIC.Managers
{
    // The kinds of input the device has.
    public static class InputTypeManager
    {
        // A remote control (or keyboard) is used: the focused item is shown.
        public static bool bRcPressent = false;
    }
}
