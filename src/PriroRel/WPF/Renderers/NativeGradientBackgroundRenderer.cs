/*
 * Xamarin.Forms renderer on WPF that draws a NativeGradientBackground as a non-focusable Rectangle
 * filled according to the view's background type. On element change it registers itself as the
 * view's renderer, so the Forms view can later call UpdateBackgroundType, and it applies the
 * current type with force. Unforced updates are skipped while the type is unchanged.
 */
using PriroRel.WPF.Code;
using JalneRia;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using Xamarin.Forms.Platform.WPF;
using static PriroRel.MyViews.NativeGradientBackground;
using WFBackgroudManager = PriroRel.Code.WpfBackgroudManager;
using WfColor = JalneRia.MyColors;

namespace PriroRel.WPF.Renderers
{
    internal class NativeGradientBackgroundRenderer : ViewRenderer<Xamarin.Forms.View, Rectangle>, MyViews.NativeGradientBackground.INativeGradientBackground
    {
        Xamarin.Forms.Color _OrigenalBackground = Xamarin.Forms.Color.Transparent;
        EBackgroundType _LastBackground;
        MyViews.NativeGradientBackground _View;


        public NativeGradientBackgroundRenderer()
        {

        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.View> e)
        {
            base.OnElementChanged(e);
            // Detaching clears the fill and resets the type, so a reattached element starts from a
            // blank rectangle.
            if (e.OldElement != null)
            {
                _LastBackground = EBackgroundType.None;
                Control.Fill = null;
            }
            if (e.NewElement != null)
            {
                // The Rectangle is created once and kept when the element is replaced.
                if (Control == null)
                {
                    Rectangle ctrl = new Rectangle();
                    ctrl.Focusable = false;
                    SetNativeControl(ctrl);
                }

                _View = (MyViews.NativeGradientBackground)e.NewElement;
                _View.Renderer = this;

                // Forced, since _LastBackground may already equal the new view's type.
                UpdateBackgroundType(_View.MyBackgroundType, true);
            }
        }


        public void UpdateBackgroundType(EBackgroundType type, bool force)
        {
            if (_LastBackground == type && force == false)
            {
                return;
            }

            // Stored before the switch; a type without a case leaves the fill as it was.
            _LastBackground = type;

            switch (type)
            {
                case EBackgroundType.None:
                    // The None case takes the view's _MyBackColor, while the Color case below uses
                    // BackgroundColor.
                    Control.Fill = new SolidColorBrush { Color = WpfFunctions.FormsColor2WPF(_View._MyBackColor) };
                    break;

                case EBackgroundType.OSD:
                    Control.Fill = WFBackgroudManager.GetBackground(WFBackgroudManager.EType.OSD);
                    break;

                case EBackgroundType.DebugTransparent20:
                    Control.Fill = new SolidColorBrush { Color = WpfFunctions.FormsColor2WPF(MyColors.DebugTransparent20) };
                    break;

                case EBackgroundType.Color:
                    // Only the Color case records the color in _OrigenalBackground.
                    _OrigenalBackground = _View.BackgroundColor;
                    Control.Fill = new SolidColorBrush { Color = WpfFunctions.FormsColor2WPF(_OrigenalBackground) };
                    break;

                case EBackgroundType.Main2:
                    Control.Fill = WFBackgroudManager.GetBackground(WFBackgroudManager.EType.Global);
                    break;

                case EBackgroundType.MainDialog:
                    Control.Fill = WFBackgroudManager.GetBackground(WFBackgroudManager.EType.Dialog);
                    break;
                case EBackgroundType.LeftPanelOnlyLeft:
                    Control.Fill = WFBackgroudManager.GetBackground(WFBackgroudManager.EType.LeftPanel);
                    break;

                case EBackgroundType.FullScreenAsLeft:
                    Control.Fill = WFBackgroudManager.GetBackground(WFBackgroudManager.EType.FullscreenLeftPanel);
                    break;
            }
        }
    }
}
