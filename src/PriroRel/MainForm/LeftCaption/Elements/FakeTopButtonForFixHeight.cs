/*
 * A zero-width button whose height is _LocalToolBarButtonSize, with a negative left margin of
 * _LocalToolBarButtonDiv. The margin cancels the button spacing, and OnUpdateSizes reapplies these
 * sizes.
 */
using UIC.UIElementModels;
using Xamarin.Forms;
using UIC.UIElementModels.TopButtons;

namespace PriroRel.MainForm.LeftCaption.Elements
{
    class FakeTopButtonForFixHeight : PriroRel.MyViews.ImageButtonView
    {
        public FakeTopButtonForFixHeight(TopButtonsParams  p) : base(false)
        {
            OnUpdateSizes( p);
        }

        public void OnUpdateSizes(TopButtonsParams p)
        {
            AfterScale2();

            WidthRequest = 0;

            HeightRequest = p._LocalToolBarButtonSize;

            Margin = new Thickness(-p._LocalToolBarButtonDiv, Margin.Top, 0, Margin.Bottom);
            Padding = new Thickness(0, Padding.Top, 0, Padding.Bottom);
        }
    }
}
