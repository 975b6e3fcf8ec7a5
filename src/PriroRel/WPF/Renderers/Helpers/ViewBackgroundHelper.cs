/*
 * Paints a WPF Panel's background by background type. Themed types take brushes from the
 * background manager, and plain types take colors from the IChangeColor source.
 * UpdateBackgroundType skips work when the type has not changed unless forced, while
 * MySetBackgroundColor writes a color directly without touching the stored type.
 */
using System.Windows.Controls;
using System.Windows.Media;
using WFBackgroudManager = PriroRel.Code.WpfBackgroudManager;
using WfColor = JalneRia.MyColors;
using Xamarin.Forms.Platform.WPF;
using JalneRia;
using PriroRel.WPF.Code;
using static PriroRel.MyViews.NativeGradientBackground;
using PriroRel.MyViews.Helpers;

namespace PriroRel.WPF.Renderers.Helpers
{
    class ViewBackgroundHelper
    {
        internal EBackgroundType LastBackground
        {
            get
            {
                // Starts at the enum's default value, so a first unforced call with that value
                // paints nothing.
                return _LastBackground;
            }
        }

        Xamarin.Forms.Color _OrigenalBackground = Xamarin.Forms.Color.Transparent;
        EBackgroundType _LastBackground;
        Panel _Control;
        IChangeColor _IChangeColor;
        bool _TouchNeeded;

        internal ViewBackgroundHelper(Panel c, bool touchNeeded, IChangeColor icc)
        {
            this._Control = c;
            _IChangeColor = icc;
            _TouchNeeded = touchNeeded;
        }

        /// <summary>
        /// Does not update _LastBackground, so a later unforced UpdateBackgroundType with the same
        /// type leaves this color in place.
        /// </summary>
        public void MySetBackgroundColor(Xamarin.Forms.Color color)
        {
            _Control.Background = new SolidColorBrush(WpfFunctions.FormsColor2WPF(color));
        }

        public void UpdateBackgroundType(EBackgroundType type, bool force)
        {
            if (_LastBackground == type && force == false)
            {
                return;
            }

            // Stored before the switch, so a type without a case still counts as applied, and
            // later unforced calls with it return early.
            _LastBackground = type;

            switch (type)
            {
                case EBackgroundType.None:
                    {
                        // The color is read on each call, so a forced update picks up a changed
                        // temp color.
                        var c = WpfFunctions.FormsColor2WPF(_IChangeColor.GetTempBackgroundColor());

                        if ((c == Colors.Transparent) && _TouchNeeded)
                        {
                            // For a transparent color on a panel that needs touch, the shared
                            // Brushes.Transparent is used instead of a new brush.
                            _Control.Background = Brushes.Transparent;
                        }
                        else
                        {
                            _Control.Background = new SolidColorBrush { Color = c };
                        }
                    }
                    break;

                case EBackgroundType.OSD:
                    _Control.Background = WFBackgroudManager.GetBackground(WFBackgroudManager.EType.OSD);
                    break;

                case EBackgroundType.DebugTransparent20:
                    _Control.Background = new SolidColorBrush { Color = WpfFunctions.FormsColor2WPF(WfColor.DebugTransparent20) };
                    break;

                case EBackgroundType.Color:
                    // Only this case records the color in _OrigenalBackground.
                    _OrigenalBackground = _IChangeColor.GetTempBackgroundColor();
                    _Control.Background = new SolidColorBrush { Color = WpfFunctions.FormsColor2WPF(_OrigenalBackground) };
                    break;

                case EBackgroundType.Main2:
                    _Control.Background = WFBackgroudManager.GetBackground(WFBackgroudManager.EType.Global);
                    break;

                case EBackgroundType.MainDialog:
                    _Control.Background = WFBackgroudManager.GetBackground(WFBackgroudManager.EType.Dialog);
                    break;

                case EBackgroundType.LeftPanelOnlyLeft:
                    _Control.Background = WFBackgroudManager.GetBackground(WFBackgroudManager.EType.LeftPanel);
                    break;
                case EBackgroundType.FullScreenAsLeft:
                    _Control.Background = WFBackgroudManager.GetBackground(WFBackgroudManager.EType.FullscreenLeftPanel);
                    break;

            }
        }
    }
}
