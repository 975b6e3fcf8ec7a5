namespace CPC.Customization
{
    // What the program's build makes possible: the engines' flags.
    public static partial class GlobalCPC
    {
        // The vendor's DVB engine can be used (WPFLoading sets it).
        public static bool IsProgDVBEnginePossible;
    }
}
