using Xamarin.Forms;

namespace UIC.AppWindows
{
    // Where the window's TV picture goes: into a grid given by the platform (its native video under it),
    // with a margin, or back to its own place.
    public interface ITvPosition
    {
        void ITvPosition_Set(Grid parent);
        void ITvPosition_SetMargin(Thickness m);
        void ITvPosition_Reset();
    }
}
