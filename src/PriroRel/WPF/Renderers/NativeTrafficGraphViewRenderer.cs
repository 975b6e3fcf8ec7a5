/*
 * Draws a small status graph into a WPF Image through a DrawingImage. When no playback info exists
 * or its tuner type is a network one, it plots the speed archive as right-aligned bars, with
 * negative entries in the error color; otherwise it shows signal level and quality as two gradient
 * gauges. Redraws happen on attach, on size change and on each OnTimer call. OnTimer and detaching
 * share lock(this), and the _bCanInvalidate flag they guard stops timer redraws once the element
 * is detached. Mouse down and mouse leave both report to the view's OnTouch, with false and true
 * respectively.
 */
using System;
using Xamarin.Forms.Platform.WPF;
using Xamarin.Forms;
using PriroRel.MyViews;
using System.Windows.Media;
using JalneRia;
using System.Windows;
using UIC;
using System.Windows.Controls;
using PriroRel.WPF.Code;
using Image = System.Windows.Controls.Image;
using Stretch = System.Windows.Media.Stretch;
using SolidColorBrush = System.Windows.Media.SolidColorBrush;
using LinearGradientBrush = System.Windows.Media.LinearGradientBrush;

namespace PriroRel.WPF.Renderers
{
    class NativeTrafficGraphViewRenderer : ViewRenderer<View, Image>, PriroRel.MyViews.TrafficGraphView.INativeTrafficGraphView
    {
        int _HorPadding;
        float _Div;
        System.Windows.Media.Color _Color;
        System.Windows.Media.Color _ErrorColor;
        /// <summary>
        /// True only between attach and detach; read by OnTimer under the same lock that detaching
        /// takes.
        /// </summary>
        bool _bCanInvalidate;
        private TrafficGraphView _View;

        public NativeTrafficGraphViewRenderer()
        {
            _Div = DisplayState.DipToPixels(Dimentions.VerticalDivForElements) / 2;
            _HorPadding = 0;
            _Color = MyColors.ThirdColor.FormsColor2WPF();
            _ErrorColor = MyColors.ErrorColor.FormsColor2WPF();
        }

        protected override void OnElementChanged(ElementChangedEventArgs<View> e)
        {
            base.OnElementChanged(e);

            if (e.OldElement != null)
            {
                lock (this)
                {
                    _bCanInvalidate = false;
                    Control.MouseDown -= Control_MouseDown;
                    Control.MouseLeave -= Control_MouseLeave;
                    Control.SizeChanged -= Control_SizeChanged;
                }
            }

            if (e.NewElement != null)
            {
                if (Control == null)
                {
                    SetNativeControl(new Image());
                    Control.Stretch = Stretch.Fill;
                }

                _bCanInvalidate = true;
                _View = (TrafficGraphView)e.NewElement;
                _View.Renderer = this;
                Control.MouseDown += Control_MouseDown;
                Control.MouseLeave += Control_MouseLeave;
                Control.SizeChanged += Control_SizeChanged;
                MyInvalidate();
            }
        }
        private void Control_SizeChanged(object sender, System.Windows.SizeChangedEventArgs e)
        {
            MyInvalidate();
        }

        private void Control_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            _View.OnTouch(true);
            e.Handled = true;
        }

        private void Control_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            _View.OnTouch(false);
            e.Handled = true;
        }

        public void OnTimer()
        {
            lock (this)
            {
                try
                {
                    if (_bCanInvalidate)
                    {
                        MyInvalidate();
                    }
                }
                catch { }
            }
        }
        void MyInvalidate()
        {
            double X = _HorPadding, Y = 0;
            double W = _View.Width - _HorPadding;
            // W and H are used as right and bottom coordinates, not sizes; the bottom keeps
            // ToolBarButtonDiv free.
            double H = _View.Height - Dimentions.ToolBarButtonDiv;
            // Exits before layout, while the control height is NaN or the view has no width.
            if (Double.IsNaN(Control.Height) || _View.Width <= 0) return;

            CPC.Engines.GraphPlaybackInfo info = CPC.Engines.GraphPlaybackInfo.LastValue;
            bool KTV = info == null || BaseTypes.TunerTypes.IsNet(info.TunerType);


            DrawingGroup drawingGroup = new DrawingGroup();

            using (var dc = drawingGroup.Open())
            {
                try
                {
                    dc.DrawRectangle(Brushes.Transparent, null, new Rect(0, 0, _View.Width, _View.Height));
                    Pen pen = new Pen(new SolidColorBrush(_Color), 1f);
                    if (KTV && W - X > 0 && !Double.IsNaN(Control.Width))
                    {
                        int nCnt = 0;
                        int[] data = Tools.SpeedArchive.GetSpeedArchive(out nCnt);
                        if (data != null)
                        {
                            int max_value = 0;
                            foreach (int nn in data)
                                if (nn > max_value)
                                    max_value = nn;

                            Pen errpen = new Pen(new SolidColorBrush(_ErrorColor), 1f);
                            // An archive of only zeros or negatives draws nothing, not even the
                            // frame.
                            if (max_value > 0)
                            {
                                // Frame inset by one unit, then a further two-unit gap inside it
                                // for the bars.
                                X++; Y++; W--; H--;
                                dc.DrawRectangle(Brushes.Transparent, pen, new Rect(X, Y, W - X, H - Y));
                                Y += 2;
                                H -= 2;
                                X += 2;
                                W -= 2;
                                // Scale per unit of value and width per slot; bars are
                                // right-aligned, e.g. 100 slots in 200 units give 2 units each,
                                // and 60 entries start at slot 40.
                                float hh = (float)(H - Y) / max_value;
                                float delta_x = (float)(W - X) / nCnt;
                                bool bErrPen = false;
                                for (int n = 0; n < data.Length; n++)
                                {
                                    int X1 = n + (nCnt - data.Length);
                                    int value = data[n];
                                    // Negative entries mark errors and are drawn at their absolute
                                    // height in the error color.
                                    bool bIsError = value < 0;
                                    int h1 = (int)(Math.Abs(value) * hh);
                                    Pen pen2 = bIsError ? errpen : pen;

                                    if (bErrPen != bIsError)
                                    {
                                        bErrPen = bIsError;
                                    }
                                    // Each bar grows up from the bottom line and is one unit
                                    // narrower than its slot, leaving a gap.
                                    dc.DrawRectangle(pen2.Brush, pen2, new Rect(X + X1 * delta_x, H - h1, delta_x - 1, h1));
                                }
                            }
                        }
                    }
                    else if (info != null)
                    {
                        // Three equal bands: level in the top one, quality in the bottom one, e.g.
                        // height 90 gives level at 0–30 and quality at 60–90.
                        double hItem = (H - Y) / 3;
                        double topItem = 0;


                        SignalRect(dc, info.Signal.m_LevelOrBufferingPercent,
                                            topItem, hItem, pen, X, W);
                        topItem = H - Y - hItem * 2 + hItem;

                        SignalRect(dc, info.Signal.m_QualityOrMinus,
                                            topItem, hItem, pen, X, W);
                    }
                    // Inside the try, so the image is replaced only when the whole drawing
                    // succeeded.
                    Control.Source = new DrawingImage(drawingGroup);
                }
                catch { }
            }
        }
        /// <summary>
        /// Draws a framed gauge of value percent between left and right, skipping negative values.
        /// As in the signal indicator, the gradient end point is set relative to the filled width
        /// so that full GoodSignalColor lands at 70% of the frame: width 100 and value 50 give a
        /// 50-wide fill with end point 70/50 = 1.4.
        /// </summary>
        private void SignalRect(DrawingContext dc, int value, double topItem, double hItem, Pen pen, double left, double right)
        {
            if (value < 0) return;
            dc.DrawRectangle(Brushes.Transparent, pen, new Rect(left, topItem, right - left, hItem));
            double totalSize = (right - left);
            double bmp_width = totalSize * value / 100;
            if (bmp_width > totalSize) bmp_width = totalSize;
            if (bmp_width < 0) bmp_width = 0;
            totalSize *= 0.7;
            dc.DrawRectangle(
                 new LinearGradientBrush(
                   MyColors.BadSignalColor.FormsColor2WPF(),
                   MyColors.GoodSignalColor.FormsColor2WPF(),
                   new System.Windows.Point(0, 0),
                   new System.Windows.Point(bmp_width > 0 ? totalSize / bmp_width : 1, 0)),
                 null, new Rect(left, topItem, bmp_width, hItem));
        }

    }
}
