/*
 * Draws a SimpleSignalIndicator as a horizontal level bar in a WPF Grid: an outlined back
 * rectangle spans the width, and a left-aligned front rectangle covers Value100 percent of it with
 * a red-to-green gradient. The renderer keeps its own copies of Value100 and LockedOrMinus, and
 * MyInvalidate recomputes the bar whenever either changes or the view's size changes. The outline
 * turns to the main color while LockedOrMinus is positive.
 */
using System;
using Xamarin.Forms.Platform.WPF;
using Xamarin.Forms;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows;
using JalneRia;
using UIC;
using PriroRel.WPF.Code;
using Rectangle = System.Windows.Shapes.Rectangle;
using Grid = System.Windows.Controls.Grid;
using Thickness = System.Windows.Thickness;
using SolidColorBrush = System.Windows.Media.SolidColorBrush;
using LinearGradientBrush = System.Windows.Media.LinearGradientBrush;

namespace PriroRel.WPF.Renderers
{
    class NativeSimpleSignalIndicatorRenderer : ViewRenderer<View, System.Windows.Controls.Grid>
    {
        Rectangle _BackRectangle;
        Rectangle _FrontRectangle;
        /// <summary>
        /// Inset of both rectangles on every side; no code in this class assigns it, so it stays 0.
        /// </summary>
        double _Div;
        System.Windows.Media.Color _Color;
        System.Windows.Media.Color _MainColor;
        int _Value;
        int _Locked;
        private PriroRel.MyViews.SimpleSignalIndicator _View;

        public NativeSimpleSignalIndicatorRenderer()
        {
            _Color = MyColors.ThirdColor.FormsColor2WPF();
            _MainColor = MyColors.MainColor.FormsColor2WPF();
        }

        protected override void OnElementChanged(ElementChangedEventArgs<View> e)
        {
            base.OnElementChanged(e);

            if (e.OldElement != null)
            {
                // _View still holds the old element here, since it is reassigned only in the block
                // below.
                _View.SizeChanged -= _View_SizeChanged;
            }

            if (e.NewElement != null)
            {
                _View = (PriroRel.MyViews.SimpleSignalIndicator)e.NewElement;

                // The grid and its two rectangles are built once and reused when the renderer gets
                // a later element.
                if(Control == null)
                {
                    SetNativeControl(new Grid());

                    Control.VerticalAlignment = VerticalAlignment.Stretch;
                    Control.HorizontalAlignment = HorizontalAlignment.Stretch;

                    _BackRectangle = new Rectangle() { DataContext = Element };
                    // One physical pixel in DIPs, so the outline stays one pixel thick at any
                    // density.
                    double _dStrokeTh = DisplayState.PixelsToDip(1f);
                    _BackRectangle.Stroke = new SolidColorBrush(_Color);
                    _BackRectangle.HorizontalAlignment = HorizontalAlignment.Stretch;
                    _BackRectangle.VerticalAlignment = VerticalAlignment.Stretch;
                    _BackRectangle.Margin = new Thickness(_Div);
                    _BackRectangle.StrokeThickness = _dStrokeTh;
                    Control.Children.Add(_BackRectangle);

                    _FrontRectangle = new Rectangle() { DataContext = Element };
                    _FrontRectangle.HorizontalAlignment = HorizontalAlignment.Left;
                    _FrontRectangle.VerticalAlignment = VerticalAlignment.Stretch;
                    // Inset by the stroke width so the filled bar sits inside the outline.
                    _FrontRectangle.Margin = new Thickness(_Div + _dStrokeTh);
                    Control.Children.Add(_FrontRectangle);
                }

                _View.SizeChanged += _View_SizeChanged;
                // Seeds the cached values so the property handler below only redraws on a real
                // change.
                _Value = _View.Value100;
                _Locked = _View.LockedOrMinus;
                MyInvalidate();
            }
        }

        private void _View_SizeChanged(object sender, EventArgs e)
        {
            MyInvalidate();
        }

        protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            if (e.PropertyName == PriroRel.MyViews.SimpleSignalIndicator.ValueProperty.PropertyName)
            {
                var viewModel = (PriroRel.MyViews.SimpleSignalIndicator)Element;
                if (_Value != viewModel.Value100)
                {
                    _Value = viewModel.Value100;
                    MyInvalidate();
                }
            }

            if (e.PropertyName == PriroRel.MyViews.SimpleSignalIndicator.LockedOrMinusProperty.PropertyName)
            {
                var viewModel = (PriroRel.MyViews.SimpleSignalIndicator)Element;
                if (_Locked != viewModel.LockedOrMinus)
                {
                    _Locked = viewModel.LockedOrMinus;
                    MyInvalidate();
                }
            }
        }
        public void MyInvalidate()
        {
            if (_View == null) return;
            // Nothing to size before layout has given the view a real width.
            if (Double.IsNaN(_View.Width) || _View.Width <= 0) return;

            double totalSize = _View.Width - _Div * 2;
            // Fraction of the track, clamped to 0..totalSize; e.g. width 200 with Value100 50
            // gives a 100-wide bar, and 150 would clamp to 200.
            double bmp_width = totalSize * (_Value / 100f);
            if (bmp_width > totalSize) bmp_width = totalSize;
            if (bmp_width < 0) bmp_width = 0;
            _FrontRectangle.Width = bmp_width;
            // The gradient end point is given relative to the bar's own width, so stretching it to
            // 70% of the track over the bar width ties the colors to track positions: with track
            // 200 and bar 100 the end is at 140/100 = 1.4, so full green sits at x 140 and the bar
            // shows only the part up to x 100. An empty bar uses 1 to avoid dividing by zero.
            totalSize *= 0.7;
            _FrontRectangle.Fill = new LinearGradientBrush(
                 System.Windows.Media.Colors.Red,
                 System.Windows.Media.Colors.Green,
                 new System.Windows.Point(0, 0),
                 new System.Windows.Point(bmp_width > 0 ? totalSize / bmp_width : 1, 0));

            _BackRectangle.Stroke = new SolidColorBrush(_Locked > 0 ? _MainColor : _Color);
        }

    }
}
