/*
 * Draws the zoom slider with Skia: each paint fills the background, then the value's share of the
 * width, then a one-pixel frame, and setting Value repaints it. Touches reach OnMyTouchProcess and
 * are passed on as TouchChanging without changing Value.
 */
using System;
using PriroRel.MyViews.Helpers;
using PriroRel.MyViews.Skia;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using UIC.Actions.Items;

namespace PriroRel.MyViews
{
	// The zoom OSD's slider (drawn like the colour parameters' one): Value is the zoom in percent between
	// ZoomIn.ZoomMin and ZoomMax; a touch gives its place along the slider, 0…1, as TouchChanging.
	class ZoomCustomView : SKCanvasView, IMouseNeededFlag
	{
		public event Action<float> TouchChanging;

		SKColor _BackgroundColor = MySkia.ToSkColor(JalneRia.MyColors.OsdZoomBackgroundColor);
		SKColor _FrameColor = MySkia.ToSkColor(JalneRia.MyColors.OsdZoomFrameColor);
		SKColor _ValueColor = MySkia.ToSkColor(JalneRia.MyColors.OsdZoomValueColor);

		int _Value;

		public ZoomCustomView()
		{
			PaintSurface += MyPaintSurface;
			// Routes the canvas's touches to OnMyTouchProcess.
			new MySkiaTouchHelper(this, OnMyTouchProcess);
		}

		public int Value
		{
			get { return _Value; }
			set
			{
				_Value = value;
				InvalidateSurface();
			}
		}

		private void OnMyTouchProcess(float v, SKTouchAction ev)
		{
			TouchChanging?.Invoke(v);
		}

		private void MyPaintSurface(object sender, SKPaintSurfaceEventArgs args)
		{
			SKCanvas canvas = args.Surface.Canvas;
			float left, top, right, bottom;
			UIC.OSD.OsdHelperFunctions.CalcRect(args.Info.Width, args.Info.Height, out left, out top, out right, out bottom);

			canvas.Clear();
			using (var paint = new SKPaint())
			{
				var rect = new SKRect(left, top, right, bottom);
				paint.Style = SKPaintStyle.Fill;
				paint.Color = _BackgroundColor;
				canvas.DrawRect(rect, paint);

				// Maps Value into 0…1 between ZoomMin and ZoomMax: with 50…200, a value of 125
				// gives 0.5. An empty range gives 0, and values outside it are clamped.
				float value01 = ZoomIn.ZoomMax > ZoomIn.ZoomMin ? (float)(_Value - ZoomIn.ZoomMin) / (ZoomIn.ZoomMax - ZoomIn.ZoomMin) : 0;
				value01 = Math.Max(0, Math.Min(1, value01));
				float v = left + (right - left) * value01;
				// The value bar is inset one pixel inside the frame and is drawn only when it is
				// wider than that inset, so a zoom at the minimum shows no bar.
				if (v > left + 1)
				{
					paint.Color = _ValueColor;
					canvas.DrawRect(new SKRect(left + 1, top + 1, v, bottom - 1), paint);
				}

				paint.Style = SKPaintStyle.Stroke;
				paint.StrokeWidth = 1;
				paint.Color = _FrameColor;
				canvas.DrawRect(rect, paint);
			}
		}

		public bool IMouseNeededFlag_IsNeed()
		{
			return true;
		}
	}
}
