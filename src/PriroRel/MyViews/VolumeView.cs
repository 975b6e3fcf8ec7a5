/*
 * Draws the volume as a right triangle rising to the right, filled from its left corner up to the
 * current level. User drags are reported through the VolumeManualChanging event. Touch input
 * arrives from MySkiaTouchHelper as a fraction, and outside code sets the shown level with
 * SetValume. The mute state switches the frame and fill colors.
 */
using CPC.Engines;
using PriroRel.MyViews.Helpers;
using PriroRel.MyViews.Skia;
using JalneRia;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using System;
using Xamarin.Forms;

namespace PriroRel.MyViews
{
    internal class VolumeView : SKCanvasView, IMouseNeededFlag
    {
        SKColor _BackgroundColor = MyColors.VolumeBackground.ToSkColor();

        SKColor _FrameColor = MyColors.VolumeFrame.ToSkColor();

        SKColor _FrameInMuteColor = MyColors.VolumeFrameInMute.ToSkColor();

        SKColor _BackColor = MyColors.VolumeBackground.ToSkColor();
        SKColor _BackInMuteColor = MyColors.VolumeBackgroundInMuteState.ToSkColor();

        SKColor _ValueColor = MyColors.VolumeValueBackground.ToSkColor();

        public double _CurrentValue = 0;

        public VolumeView()
        {

            PaintSurface += VolumeView_PaintSurface;

            new MySkiaTouchHelper(this, OnTouch);

        }
        public delegate void VolumeManualChangingHandler(double v, bool up);
        public event VolumeManualChangingHandler VolumeManualChanging;
        /// <summary>
        /// Values within 0.05 of either end snap to 0 or 1. The event fires when the value moves by
        /// more than 0.002, and always on release, when up is true. OnTouch itself does not redraw;
        /// that happens through SetValume or MyInvalidate.
        /// </summary>
        public void OnTouch(float v, SKTouchAction ev)
        {
            if (v > 0.95) v = 1;
            if (v < 0.05) v = 0;
            var up = ev == SKTouchAction.Released;
            if (Math.Abs(_CurrentValue - v) > 0.002 | up)
            {
                _CurrentValue = v;
                if (VolumeManualChanging != null)
                    VolumeManualChanging(v, up);
            }



        }
        public void SetValume(double v)
        {
            if (v < 0) { v = 0; }
            if (v > 1) { v = 1; }
            _CurrentValue = v;
            InvalidateSurface();
        }


        public void MyInvalidate()
        {
            InvalidateSurface();
        }

        /// <summary>
        /// Decides whether the mute colors are used. Here it follows Audio._m.bMute, and a subclass
        /// may override it.
        /// </summary>
        public virtual bool IsDisabledColor()
        {
            return Audio._m.bMute;
        }
        private void VolumeView_PaintSurface(object sender, SKPaintSurfaceEventArgs args)
        {

            var inMode = IsDisabledColor();

            var frameColor = inMode ? _FrameInMuteColor : _FrameColor;

            SKImageInfo info = args.Info;
            SKCanvas canvas = args.Surface.Canvas;

            var w = info.Width;
            var h = info.Height;

            // Sizes are in pixels from the surface info. The triangle is inset 1 px at the sides
            // and, at top and bottom, by a tenth of the height using integer division.
            var delta = h / 10;

            var delta2 = 1;

            float l = delta2;
            float t = delta;

            float r = w - delta2;
            float b = h - delta;


            canvas.Clear();

            using (SKPaint pnt = new SKPaint { Style = SKPaintStyle.StrokeAndFill, Color = _BackgroundColor })
            {
                using (SKPath path = new SKPath())
                {
                    path.AddPoly(new SKPoint[] { new SKPoint(l, b), new SKPoint(r, t), new SKPoint(r, b), new SKPoint(l, b) }, close: true);

                    using (SKPath path2 = new SKPath())
                    {

                        var value = (float)_CurrentValue;

                        // The tip of the filled triangle lies on the hypotenuse at the current
                        // fraction. With l 1, r 100, t 5, b 45 and a value of 0.5, the tip is at
                        // (50.5, 25).
                        float vx = (r - l) * value + l;
                        float vy = (b - t) * (1f - value) + t;
                        path2.AddPoly(new SKPoint[] { new SKPoint(l, b), new SKPoint(vx, vy), new SKPoint(vx, b), new SKPoint(l, b) }, close: true);
                        using (SKPaint pnt2 = new SKPaint { FilterQuality = SKFilterQuality.High, IsAntialias = true, Style = SKPaintStyle.Fill, Color = inMode ? _BackInMuteColor : _BackColor })
                        {
                            // Drawing order is background fill, its frame, level fill, then the
                            // level frame, so the level's outline ends up on top.
                            canvas.DrawPath(path, pnt2);

                            pnt2.Style = SKPaintStyle.Stroke;
                            pnt2.Color = frameColor;
                            canvas.DrawPath(path, pnt2);

                            pnt2.Style = SKPaintStyle.Fill;
                            pnt2.Color = inMode ? _BackInMuteColor : _ValueColor;
                            canvas.DrawPath(path2, pnt2);

                            pnt2.Style = SKPaintStyle.Stroke;
                            pnt2.Color = frameColor;
                            canvas.DrawPath(path2, pnt2);
                        }
                    }

                }
            }
        }

        public bool IMouseNeededFlag_IsNeed()
        {
            return true;
        }
    }

}
