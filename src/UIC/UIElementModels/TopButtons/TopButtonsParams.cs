using UIC.AppWindows;

namespace UIC.UIElementModels.TopButtons
{
    // The sizes the top buttons of a window's toolbar take (Set reads them again after a font change).
    public class TopButtonsParams
    {
        public AppWindow OwnerAppWindow;
        public double _LocalToolBarButtonSize;
        public double _LocalToolBarButtonDiv;

        double? _FixedButtonSize;
        bool _bSmallDiv;

        // fixedButtonSize: a size of their own (null: the toolbar's); bSmallDiv: the small spacing.
        public TopButtonsParams(double? fixedButtonSize, bool bSmallDiv, AppWindow w)
        {
            _FixedButtonSize = fixedButtonSize;
            _bSmallDiv = bSmallDiv;
            OwnerAppWindow = w;
            Set();
        }

        public void Set()
        {
            _LocalToolBarButtonSize = _FixedButtonSize ?? Dimentions.ToolBarButtonSize;
            _LocalToolBarButtonDiv = _bSmallDiv ? Dimentions.ToolBarButtonDiv_Small : Dimentions.ToolBarButtonDiv;
        }
    }
}
