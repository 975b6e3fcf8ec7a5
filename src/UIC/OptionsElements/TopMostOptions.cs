namespace UIC.OptionsElements
{
    // The option "the window stays on top of the others", which the main window applies at its first init.
    public static class TopMostOptions
    {
        public static bool bTopmost = false;
    }
}
