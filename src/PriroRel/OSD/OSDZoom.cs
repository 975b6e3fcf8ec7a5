/*
 * Bottom OSD panel for video zoom, made of a percent label, a slider-like zoom view and, on touch
 * devices, a "100%" reset button. Touch positions from 0 to 1 map linearly onto ZoomIn.ZoomMin to
 * ZoomMax and are applied on the UI thread. Keys run the osd_down3 and osd_up3 actions or reset to
 * 100. UpdateValue reads ZoomIn.GetZoom to refresh the label and the view. OnDestroy clears
 * _ZoomView under the panel lock, and the touch, resize and update paths treat null as destroyed.
 */
using System;
using System.Linq;
using Xamarin.Forms;

using PriroRel.MyViews;
using UIC.Actions.Items;
using UIC.AppWindows;

using UIC;
using UIC.Managers;
using UIC.Helpers;
using PriroRel.Code;

namespace PriroRel.OSD
{
    class OSDZoom : BaseUIBottomPanel
    {
        PriroRel.MyViews.DescriptionLabel _Percent = new PriroRel.MyViews.DescriptionLabel();
        PriroRel.MyViews.ZoomCustomView _ZoomView = new PriroRel.MyViews.ZoomCustomView();
        TextButtonView _Zoom100Button = new TextButtonView();
        
        StackLayout _MainLayout = new StackLayout();
        

        /// <summary>
        /// Reset-button width plus its margin, computed on the first resize; zero means not yet
        /// computed.
        /// </summary>
        double _ButtonWidthAndSpace;
        double _Div;


        public OSDZoom(AppWindow o)
            : base(o)
        {
        }

        
        public override View CreateView()
        {
            _MainLayout.Margin = new Thickness(Math.Max(Dimentions.LeftRightBorder, FTVDisplayState.RoundConterRarius));
            _MainLayout.Orientation = StackOrientation.Horizontal;
            _MainLayout.HorizontalOptions = LayoutOptions.FillAndExpand;
            _MainLayout.Spacing = 0;

            _Percent.Margin = new Thickness(0, 0, Dimentions.ToolBarButtonDiv, 0);
            _Percent.MinimumWidthRequest = Dimentions.TextBoxShortWidth;
            _Percent.HorizontalTextAlignment = TextAlignment.Center;
            _Percent.VerticalOptions = LayoutOptions.Center;
            _MainLayout.Children.Add(_Percent);

            _ZoomView.VerticalOptions = LayoutOptions.Center;
            _ZoomView.HeightRequest = Dimentions.ToolBarVolumeHeight;
            _MainLayout.Children.Add(_ZoomView);

            // Touch drags on the zoom view report a fraction, which OnZoomTouch turns into a zoom
            // value.
            _ZoomView.TouchChanging += OnZoomTouch;

            if (InputTypeManager.bTouchPressent)
            {
                StackLayout Layout2 = new StackLayout();
                Layout2.Orientation = StackOrientation.Horizontal;
                // End alignment with expansion pushes the reset button to the far right of the
                // panel.
                Layout2.HorizontalOptions = new LayoutOptions(LayoutAlignment.End, true);

                _Zoom100Button.Text = "100%";
                _Zoom100Button._FormsMyControlHelper.Click += zoom100_Click;
                _Zoom100Button.FontSize = Dimentions.Font_Medium;
                Layout2.Children.Add(_Zoom100Button);

                _MainLayout.Children.Add(Layout2);
            }

            _MainLayout.SizeChanged += _View_SizeChanged;
            return _MainLayout;
        }


        public override void AfterCreate()
        {
            base.AfterCreate();
            UpdateValue();
        }

        void OnZoomTouch(float v)
        {
            // For example, with ZoomMin 50, ZoomMax 200 and v 0.5 the result is 150 × 0.5 + 50 =
            // 125. The cast truncates any fraction.
            int newV = (int)((ZoomIn.ZoomMax - ZoomIn.ZoomMin) * v + ZoomIn.ZoomMin);

            //при быстрых скроллах запускалась несколько раз обработка кнопки зума. хрень какая-то
            //и зум всё увеличивался увеличивался. поставил проверку на это
            if (_ZoomView == null)
            {
                return;
            }


            // A touch on the slider counts as user activity for the menu auto-hide timer.
            OwnerAppWindow.AutoHideMenuPanel.OnKeyEvent();
            // Only a changed value is applied. The queued update re-checks _ZoomView under the
            // lock, because OnDestroy may run before it executes.
            if (_ZoomView.Value != newV)
            {
                CPC.PlatformDepended.Sync.UIRunAsync(() =>
                {
                    lock (this)
                    {
                        if (_ZoomView != null)
                        {
                            _ZoomView.Value = newV;
                            ZoomIn.SetZoom(newV);
                            UpdateValue();
                        }
                    }
                });
            }
        }

        /// <summary>
        /// Gives the zoom view the width from its X to the panel's right edge, less the button and
        /// right padding, capped at ToolBarVolumeMaxWidth. For example, 800 − 120 − 90 − 10 = 580,
        /// cut to the cap if the cap is smaller.
        /// </summary>
        private void _View_SizeChanged(object sender, EventArgs e)
        {
            if (_ZoomView == null)
            {
                return;
            }
            int oMax = Dimentions.ToolBarVolumeMaxWidth;

            if (_ButtonWidthAndSpace == 0)
            {
                _Div = Dimentions.ToolBarButtonDiv;
                _ButtonWidthAndSpace =  (_Zoom100Button == null ? 0 : _Zoom100Button.Width + _Zoom100Button.Margin.HorizontalThickness);
            }

            double FreeSpace = _MainLayout.Width - _ZoomView.X - _ButtonWidthAndSpace - _MainLayout.Padding.Right;
            if (FreeSpace > oMax)
            {
                FreeSpace = oMax;
            }

            _ZoomView.WidthRequest = FreeSpace;
        }

        public override void OnDestroy()
        {
            // Taking the lock keeps a queued touch update from setting the zoom while the view is
            // being torn down.
            lock (this)
            {
               _MainLayout.SizeChanged -= _View_SizeChanged;

                _ZoomView = null;
                base.OnDestroy();
            }
        }

        public void UpdateValue()
        {
            // Takes the same lock as the touch handler and OnDestroy. The label and the view are
            // refreshed only while the panel is alive.
            lock (this)
            {
                if (_ZoomView != null)
                {
                    int zoom = ZoomIn.GetZoom();
                    if (_Percent != null)
                    {
                        _Percent.Text = zoom.ToString() + "%";
                    }
                    _ZoomView.Value = zoom;
                }
            }
        }

        public override void UpdateInformation()
        {
            UpdateValue();
        }

        public override bool OsdOnKeypress(UIC.Helpers.UICKeyEventArgs args, ref bool ProcessByGui)
        {
            // Returning false while a left menu is open leaves the key to other handlers.
            if (!LeftPanelMode.IsNone(OwnerAppWindow.IUIMainApi_GetMenuMode()))
            {
                return false;
            }

            switch (args.UpdatedKey)
            {
                case UIC.Actions.MyKeycode.KEYCODE_DPAD_LEFT:
                    if (args.bIsDown)
                    {
                        UIC.Actions.ActionsManager._m.Execute(UIC.Actions.EAction.osd_down3);
                    }
                    return true;
                case UIC.Actions.MyKeycode.KEYCODE_DPAD_RIGHT:
                    if (args.bIsDown)
                    {
                        UIC.Actions.ActionsManager._m.Execute(UIC.Actions.EAction.osd_up3);
                    }
                    return true;
                case UIC.Actions.MyKeycode.KEYCODE_BACK:
                    if (args.bIsDown)
                    {
                        OwnerAppWindow.OSD.IOSDPanelOwner_Close();
                    }
                    return true;

                // Enter resets the zoom to 100 percent and refreshes the display, matching the
                // touch button.
                case UIC.Actions.MyKeycode.KEYCODE_ENTER:
                    if (args.bIsDown)
                    {
                        ZoomIn.SetZoom(100);
                        UpdateValue();
                    }
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Click handler of the touch-only reset button.
        /// </summary>
        private void zoom100_Click()
        {
            ZoomIn.SetZoom(100);
            UpdateValue();
        }
    }
}
