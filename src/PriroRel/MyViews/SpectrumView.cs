/*
 * Draws an audio spectrum as vertical bars, with a slowly falling peak marker above each bar.
 * UpdateValuesAndCheck is called from outside. It pulls one value per column from the engine's
 * graph and has ShortFunctions.UpdateSpectrumValues scale them into _LastScaledValues. It then
 * lets the peaks decay and requests a redraw only when something changed. Painting reads
 * _SpectrValues and _MaximumLevels, which hold device-independent heights converted to pixels when
 * drawn.
 */
using static CPC.PlatformDepended;
using PriroRel.MyViews.Skia;
using JalneRia;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using System;
using UIC;
using UIC.Helpers;
using Xamarin.Forms;

namespace PriroRel.MyViews
{

    internal class SpectrumView : SKCanvasView
    {

        SKColor _Color = MyColors.SecondColor.ToSkColor();

        /// <summary>
        /// Текущее состояние спектра
        /// </summary>
        internal double[] _SpectrValues = new double[20];

        /// <summary>
        /// Текущие пиковые значения
        /// </summary>
        internal double[] _MaximumLevels = new double[20];

        public SpectrumView()
        {
            _MaxLevelBarHeight = DisplayState.DipToPixels(4);
            _SpectrumRectsHeight = DisplayState.DipToPixels(10);

            PaintSurface += MyPaintSurface;
        }

        /// <summary>
        /// Обновит состояние спектра анализатора
        /// </summary>
        /// <returns>Вернет истину если было обновление значений</returns>
        public bool UpdateValuesAndCheck()
        {
            if (!EnginesCreator.IsProgEngineLoaded())
                return false;

            if (double.IsNaN(Width)) return false;

            // One column per 10 units of width, at least 1 and at most 50: a width of 300 gives 30
            // columns and 800 gives 50.
            int cskW = (int)Math.Max(1, Math.Min((Width / 10), 50));
            int cskH = (int)Height;

            int[] specValue = null;
            specValue = BaseEngine.Graph.ApSpecterGetValues(cskW, cskH);
            if (specValue == null || specValue.Length == 0)
                return false;

            // A result of any other length is ignored, yet the method still returns true. When the
            // column count changes, all buffers are recreated and the peaks restart from zero.
            if (specValue.Length == cskW)
            {
                if (_LastValues == null || _LastValues.Length != cskW)
                {
                    _LastValues = new int[cskW];
                    _LastScaledValues = new double[cskW];
                    _MaximumLevels = new double[cskW];
                    _SpectrValues = new double[cskW];

                    Array.Clear(_MaximumLevels, 0, _MaximumLevels.Length);
                    Array.Clear(_LastValues, 0, _LastValues.Length);
                }
                // When the helper returns true, the bars are refreshed and the view redrawn.
                // Otherwise the peaks still decay, and the view is redrawn while any peak keeps
                // moving.
                if (ShortFunctions.UpdateSpectrumValues(_LastValues, _LastScaledValues, specValue, cskH))
                {
                    // _SpectrValues then refers to the same array as _LastScaledValues rather than
                    // a copy, so later updates change it in place.
                    _SpectrValues = _LastScaledValues;
                    UpdateMamimumValues();

                    MyInvalidate();
                }
                else
                    if (UpdateMamimumValues())
                    MyInvalidate();

            }

            return true;
        }

        int[] _LastValues;
        double[] _LastScaledValues;

        /// <summary>
        /// Each peak becomes the larger of the current bar and the old peak minus a thirtieth of
        /// the height, so a peak falls linearly until a bar meets it. With Height 150 the step is
        /// 5: a peak of 60 over a bar of 40 becomes 55. Returns true if any peak changed.
        /// </summary>
        private bool UpdateMamimumValues()
        {
            double crop = Height / 30;

            bool bNeedUpd = false;
            for (int i = 0; i < _MaximumLevels.Length; i++)
            {
                var c = _MaximumLevels[i];
                var newValue = Math.Max(_SpectrValues[i], c - crop);
                _MaximumLevels[i] = newValue;
                bNeedUpd |= c != newValue;
            }

            return bNeedUpd;
        }

        public void MyInvalidate()
        {
            InvalidateSurface();

        }

        int _MaxLevelBarHeight;
        double _SpectrumRectsHeight;

        private void MyPaintSurface(object sender, SKPaintSurfaceEventArgs args)
        {
            if (Width <= 0) return;

            SKCanvas canvas = args.Surface.Canvas;

            float l = 0;
            float t = 0;
            float r = DisplayState.DipToPixels(Width) - 1;
            float b = DisplayState.DipToPixels(Height) - 1;

            canvas.Clear();

            using (SKPaint pnt = new SKPaint { Style = SKPaintStyle.Fill, Color = _Color })
            {
                using (SKPath path = new SKPath())
                {
                    // Any exception while building or drawing the path is discarded, which leaves
                    // the canvas cleared.
                    try
                    {
                        var _SpectrValuesClone = _SpectrValues;
                        if (_SpectrValuesClone != null && _SpectrValuesClone.Length > 0)
                        {
                            var y = b - t + t;
                            // Each column gets an equal slot of the width. The bar fills 70% of
                            // the slot, centered, and grows upward from the bottom edge b.
                            var dist = (r - l) / _SpectrValuesClone.Length;
                            var len = dist * 0.7f;
                            for (int i = _SpectrValues.Length - 1; i >= 0; i--)
                            {
                                var x = dist * i + (dist - len) / 2;

                                var specHeight = (float)DisplayState.DipToPixels(_SpectrValuesClone[i]);

                                var xEnd = x + len;

                                if (specHeight > 0)
                                    path.AddRect(new SKRect(x, y - specHeight, xEnd, y));

                                // The peak marker is _MaxLevelBarHeight pixels tall, sits just
                                // above the peak level, and is drawn only when the peak exceeds 1.
                                if (_MaximumLevels[i] > 1)
                                {
                                    var spec = y - DisplayState.DipToPixels(_MaximumLevels[i]);
                                    path.AddRect(new SKRect(x, spec - _MaxLevelBarHeight, xEnd, spec));
                                }
                            }
                        }
                        canvas.DrawPath(path, pnt);

                    }
                    catch
                    {

                    }

                }
            }
        }

    }
}
