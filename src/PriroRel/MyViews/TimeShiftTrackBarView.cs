/*
 * Declares two SkiaSharp canvas views that both report through IMouseNeededFlag that they need
 * mouse input. The timeshift track bar takes a TimesSpanshot on each paint and draws from it the
 * buffer fill, the EPG event boundaries and the playback cursor. It hands touch positions, turned
 * into pixels, to a TimeShiftTrackBarModel, and that model gets the view so it can ask for a
 * repaint through InvalidateFromModel. The colour parameter bar draws a VideoColorsController
 * value as a filled bar with a centre mark and raises TouchChanging on touch.
 */
using System;

using SkiaSharp;
using SkiaSharp.Views.Forms;

using UIC.OSD;
using UIC.AppWindows;
using UIC.OSD.Timeshift;

using PriroRel.MyViews.Helpers;
using PriroRel.MyViews.Skia;

namespace PriroRel.MyViews
{
	class BaseTimeShiftTrackBarView : SKCanvasView, UIC.OSD.Timeshift.ITimeShiftTrackBarView, PriroRel.MyViews.Helpers.IMouseNeededFlag
	{
		/// <summary>
		/// Created in the constructor with this view. It receives the vertical padding written by
		/// CalcScaleRect and does all conversions between times and positions.
		/// </summary>
		internal TimeShiftTrackBarModel _Model = null;

		public FormsMyControlHelper _FormsMyControlHelper;

		public UIC.AppWindows.AppWindow OwnerAppWindow;

		/// <summary>
		/// Recomputed at the start of every paint. DrawScale and DrawCusor read it, so they must
		/// run after CalcScaleRect.
		/// </summary>
		SKRect _MainRect;

		/// <summary>
		/// Pixel width of the buffer fill from the last paint, truncated to a whole number.
		/// </summary>
		float _LastBufferWidth;

		SKColor _MainColor = MySkia.ToSkColor(JalneRia.MyColors.MainColor);
		SKColor _SecondColor = MySkia.ToSkColor(JalneRia.MyColors.SecondColor);
		SKColor _ThirdColor = MySkia.ToSkColor(JalneRia.MyColors.ThirdColor);
		SKColor _MainColorDisabled = MySkia.ToSkColor(JalneRia.MyColors.ThirdColor);

		SKColor _FulledBackground = MySkia.ToSkColor(JalneRia.MyColors.TsScaleBufferFullness);

		public BaseTimeShiftTrackBarView(UIC.AppWindows.AppWindow w, bool bChannelInfoMode)
		{
			OwnerAppWindow = w;

			// The model is built before the touch helper is hooked up, so touch handlers always
			// find _Model set.
			_Model = new TimeShiftTrackBarModel(this, OwnerAppWindow, bChannelInfoMode);

			_FormsMyControlHelper = new FormsMyControlHelper(this, JalneRia.MyColors.Transparent, false);
			_FormsMyControlHelper.IsFocusable = false;
			_FormsMyControlHelper.IsPressEffect = false;
			_FormsMyControlHelper.IsFocusEffect = false;

			this.PaintSurface += TimeShiftTrackBarView_PaintSurface;

			// The helper reports v as a fraction of the view width; OnMyTouchProcess scales it by
			// the width in pixels.
			MySkiaTouchHelper h = new MySkiaTouchHelper(this, OnMyTouchProcess);
			h.MovingWithoutPress += P_MovingWithoutPress;
		}

		public void InvalidateFromModel()
		{
			this.InvalidateSurface();
		}

		public void OnDestroy()
		{
		}

		/// <summary>
		/// Reads tooltip text from the model for the hovered pixel position and sets it on the
		/// native WPF element. If that text is empty, or on is false, the tooltip is removed. Text
		/// that is present is shown with no delay. Nothing happens if there is no renderer or
		/// native element yet.
		/// </summary>
		private void SetToolTip(float v, bool on)
		{
			var nativeElement = Xamarin.Forms.Platform.WPF.Platform.GetRenderer(this);
			if (nativeElement != null)
			{
				var native = nativeElement.GetNativeElement();
				if (native != null)
				{
					if (on)
					{
						double base2 = UIC.DisplayState.DipToPixels(this.Width);
						string s = _Model.GetToolTipText(v * base2, base2);
						if (string.IsNullOrEmpty(s))
						{
							System.Windows.Controls.ToolTipService.SetToolTip(native, null);
						}
						else
						{
							System.Windows.Controls.ToolTipService.SetInitialShowDelay(native, 0);
							System.Windows.Controls.ToolTipService.SetToolTip(native, s);
						}
					}
					else
					{
						System.Windows.Controls.ToolTipService.SetToolTip(native, null);
					}
				}
			}
		}

		/// <summary>
		/// Hovering with no button pressed shows the tooltip for the position under the pointer.
		/// </summary>
		private void P_MovingWithoutPress(float v, SKTouchAction ev)
		{
			SetToolTip(v, true);
		}

		/// <summary>
		/// Each action passes the model the position in pixels together with the pixel width. For
		/// example, v = 0.5 with a width of 300 px gives 150. Release also passes the pixel height
		/// and hides the tooltip, and Entered is ignored.
		/// </summary>
		private void OnMyTouchProcess(float v, SKTouchAction ev)
		{
			double base2 = UIC.DisplayState.DipToPixels(this.Width);
			switch (ev)
			{
				case SKTouchAction.Entered:
					break;

				case SKTouchAction.Moved:
					_Model.View_OnMove(v * base2, base2);
					break;

				case SKTouchAction.Released:
					_Model.View_OnMouseUp(v * base2, base2, UIC.DisplayState.DipToPixels(this.Height));
					SetToolTip(0, false);
					break;

				case SKTouchAction.Pressed:
					_Model.View_OnMouseDown(v * base2, base2);
					break;

				default:
					break;
			}

		}

		/// <summary>
		/// Paint order matters: rect, clear, fill with the buffer fullness colour, then a frame in
		/// the enabled or disabled colour, and finally scale and cursor. The &amp;&amp;
		/// short-circuits, so DrawScale is skipped when no begin time is known. The cursor is drawn
		/// only when DrawScale reports that timeshift is present.
		/// </summary>
		private void TimeShiftTrackBarView_PaintSurface(object sender, SKPaintSurfaceEventArgs args)
		{
			SKImageInfo info = args.Info;
			SKSurface surface = args.Surface;
			SKCanvas canvas = surface.Canvas;

			_MainRect = CalcScaleRect(info);

			canvas.Clear();

			// One snapshot is taken per paint, so the scale and the cursor are drawn from the same
			// times.
			TimeShiftTimeWindow.TimesSpanshot times = OwnerAppWindow.OSD.TimeShiftTimeWindow.GetTimes();

			using (var paint = new SKPaint())
			{
				paint.Style = SKPaintStyle.Fill;
				paint.Color = _FulledBackground;

				using (SKPath path = new SKPath())
				{
					path.AddRect(_MainRect, SKPathDirection.Clockwise);
					canvas.DrawPath(path, paint);

					paint.Style = SKPaintStyle.Stroke;
					paint.Color = _Model.bEnabled ? _MainColor : _MainColorDisabled;
					canvas.DrawPath(path, paint);

					if ((times.UtcBeginTime != DateTime.MinValue && DrawScale(canvas, times)))
					{
						DrawCusor(canvas, times);
					}
				}
			}
		}

		/// <summary>
		/// The vertical padding is a quarter of the height and is written into the model. The
		/// horizontal padding comes from the model. For example, 200×40 with a horizontal padding
		/// of 10 gives a vertical padding of 10 and the rect (10, 10, 189, 30).
		/// </summary>
		SKRect CalcScaleRect(SKImageInfo info)
		{
			int height = info.Height;
			int width = info.Width;
			_Model._VertPadding = height / 4f;

			SKRect r = new SKRect(
			_Model._HorPadding,
			_Model._VertPadding,
			width - _Model._HorPadding - 1,
			height - _Model._VertPadding);

			return r;
		}

		/// <summary>
		/// Looks up the current EPG channel's event indices for the buffer's begin and end times.
		/// It draws the buffer fill when timeshift is present, then a vertical line at each event
		/// start and end in that index range. It returns whether timeshift is present, and that
		/// result decides whether the cursor is drawn.
		/// </summary>
		private bool DrawScale(SKCanvas canvas, TimeShiftTimeWindow.TimesSpanshot times)
		{
			double ActualWidth = _MainRect.Width;

			// -1 stands for "no channel or no event found". Event lines are drawn only when both
			// indices are found.
			int i1 = -1, i2 = -1;
			EPG.Data.EpgEventList list = null; ;
			EPG.Data.EpgChannel channel = EPG.EpgInstance.MainStorage.CurrentEpgChannel;
			if (channel != null)
			{
				list = channel.Events;
				i1 = list.unsafeFindEventForTime(times.UtcBeginTime);
				i2 = list.unsafeFindEventForTime(times.UtcEndTime);
			}

			bool bTimeshiftPressent = false;
			if (OwnerAppWindow.OSD.TimeShiftTimeWindow.IsTimeshiftPressent)
			{
				bTimeshiftPressent = true;

				using (var paint = new SKPaint())
				{
					paint.Style = SKPaintStyle.Fill;
					paint.Color = _FulledBackground;

					using (SKPath path = new SKPath())
					{
						// For example, a rect 180 wide with BufferLevel 0.5 gives a fill of 90 px,
						// starting at the rect's left edge.
						_LastBufferWidth = (int)(_MainRect.Width * times.BufferLevel);
						path.AddRect(new SKRect(_MainRect.Left, _MainRect.Top,
							_MainRect.Left + _LastBufferWidth, _MainRect.Bottom), SKPathDirection.Clockwise);
						canvas.DrawPath(path, paint);
					}
				}
			}

			if (i1 >= 0 && i2 >= 0)
			{
				using (var paint = new SKPaint())
				{
					paint.Style = SKPaintStyle.Stroke;
					paint.StrokeWidth = 2;
					paint.Color = _SecondColor;

					using (SKPath path = new SKPath())
					{
						// The events are read by index while holding the list's csEvents lock.
						lock (list.csEvents)
						{
							for (int index = i1; index <= i2; index++)
							{
								float int1 = _Model.TimeToIntMarker(list.Events[index].UtcTimeAsDT, ActualWidth);
								float int2 = _Model.TimeToIntMarker(list.Events[index].UtcEndTimeAsDT, ActualWidth);

								// A start line is kept only if it lies at or right of the rect's
								// left edge, and an end line only if it lies at or left of the
								// right edge. So an event that began before the window gets only
								// its end line.
								if (!double.IsNaN(int1) && int1 >= _MainRect.Left)
								{
									path.MoveTo(int1, _MainRect.Top);
									path.LineTo(int1, _MainRect.Bottom);
								}

								if (!double.IsNaN(int2) && int2 <= _MainRect.Right)
								{
									path.MoveTo(int2, _MainRect.Top);
									path.LineTo(int2, _MainRect.Bottom);
								}
							}
						}
						// All boundary lines are collected into one path and stroked at width 2 in
						// a single draw call.
						canvas.DrawPath(path, paint);
					}
				}
			}

			return bTimeshiftPressent;
		}

		/// <summary>
		/// The cursor x comes from the model. In normal mode it is a filled, framed rect 2/3 of
		/// TsCursorNormalHeight wide with the rect's exact height. In tracking mode it is a stroked
		/// rect, for example with TsCursorTouchedHeight 40: x from ms1-20 to ms1+20, 10 px above
		/// and below the rect, stroke width 10.
		/// </summary>
		private void DrawCusor(SKCanvas canvas, TimeShiftTimeWindow.TimesSpanshot times)
		{
			float ms1 = _Model.TimeToIntCursor(times.UtcCurrentTime, _MainRect.Width);
			SKColor c = _Model.bEnabled ? _MainColor : _MainColorDisabled;
			using (SKPath pathFill = new SKPath())
			{
				int padding = 0;
				if (!OwnerAppWindow.OSD.TimeShiftTimeWindow.IsTrakingMode)
				{

					float halfWidth = (float)(UIC.Dimentions.TsCursorNormalHeight / 3);

					pathFill.AddRect(new SKRect(ms1 - halfWidth, _MainRect.Top - padding, ms1 + halfWidth, _MainRect.Bottom + padding),
					   SKPathDirection.Clockwise);

					using (var paint = new SKPaint { Style = SKPaintStyle.Fill })
					{
						paint.Color = MySkia.ToSkColor(_Model.bEnabled ? JalneRia.MyColors.TsCursorNormalColor : JalneRia.MyColors.TsCursorNormalDisabledColor);
						canvas.DrawPath(pathFill, paint);

						paint.Style = SKPaintStyle.Stroke;
						paint.Color = MySkia.ToSkColor(_Model.bEnabled ? JalneRia.MyColors.TsCursorNormalFrame : JalneRia.MyColors.TsCursorNormalDisabledFrame);
						canvas.DrawPath(pathFill, paint);
					}
				}
				else
				{
					float halfWidth = (float)(UIC.Dimentions.TsCursorTouchedHeight / 4);

					using (var paint = new SKPaint { Style = SKPaintStyle.Stroke, Color = c, StrokeWidth = (float)UIC.Dimentions.TsCursorTouchedHeight / 4f })
					{
						pathFill.AddRect(new SKRect(ms1 - halfWidth * 2, _MainRect.Top - halfWidth, ms1 + halfWidth * 2, _MainRect.Bottom + halfWidth),
					   SKPathDirection.Clockwise);
						canvas.DrawPath(pathFill, paint);
					}
				}
			}
		}

		/// <summary>
		/// Always true, so this view always asks for mouse input.
		/// </summary>
		public bool IMouseNeededFlag_IsNeed()
		{
			return true;
		}
	}

	/// <summary>
	/// A horizontal bar showing one VideoColorsController parameter. Touches are passed unchanged
	/// to TouchChanging subscribers.
	/// </summary>
	class ColorParameterCustomView: SKCanvasView, PriroRel.MyViews.Helpers.IMouseNeededFlag
	{
		UIC.Managers.VideoColorsController.ColorParameter _ColorParameter;
		/// <summary>
		/// v is the touch position as the helper reports it, and up is true only for a Released
		/// action.
		/// </summary>
		public delegate void TouchChangingHandler(float v, bool up);
		public event TouchChangingHandler TouchChanging;


		SKColor _BackgroundColor = MySkia.ToSkColor(JalneRia.MyColors.OsdZoomBackgroundColor);
		SKColor _FrameColor = MySkia.ToSkColor(JalneRia.MyColors.OsdZoomFrameColor);
		SKColor _ValueColor = MySkia.ToSkColor(JalneRia.MyColors.OsdZoomValueColor);

		float _LineWidth = 1;

		public ColorParameterCustomView(UIC.Managers.VideoColorsController.ColorParameter cp)
		{
			_ColorParameter = cp;

			this.PaintSurface += MyPaintSurface;

			// The helper is not stored in a field, and only its callback into OnMyTouchProcess is
			// used.
			new MySkiaTouchHelper(this, OnMyTouchProcess);
		}

		public void MyInvalidate()
		{
			InvalidateSurface();
		}

		private void OnMyTouchProcess(float v, SKTouchAction ev)
		{
			if (TouchChanging != null)
			{
				TouchChanging(v, ev == SKTouchAction.Released);
			}
		}

		/// <summary>
		/// Fills and frames the rect from OsdHelperFunctions.CalcRect, draws the value bar from the
		/// left edge plus the line width, then draws a vertical centre line. That line's colour
		/// depends on whether the bar reaches past the centre.
		/// </summary>
		private void MyPaintSurface(object sender, SKPaintSurfaceEventArgs args)
		{
			SKImageInfo info = args.Info;
			SKSurface surface = args.Surface;
			SKCanvas canvas = surface.Canvas;

			float left, top, right, bottom;

			UIC.OSD.OsdHelperFunctions.CalcRect(info.Width, info.Height, out left, out top, out right, out bottom);

			canvas.Clear();

			using (var paint = new SKPaint())
			{
				paint.Style = SKPaintStyle.StrokeAndFill;
				paint.Color = _BackgroundColor;
				paint.StrokeWidth = _LineWidth;

				using (SKPath path = new SKPath())
				{
					path.AddRect(new SKRect(left, top, right, bottom), SKPathDirection.Clockwise);
					canvas.DrawPath(path, paint);


					paint.Style = SKPaintStyle.Stroke;
					paint.Color = _FrameColor;

					canvas.DrawPath(path, paint);
				}

				paint.Style = SKPaintStyle.StrokeAndFill;
				paint.Color = _ValueColor;

				float value01 = UIC.Managers.VideoColorsController.ToFloat(_ColorParameter.GetValue());
				// For example, left 0, right 200 and value01 0.25 give v = 50. value01 1 gives
				// 200, which is clamped to 199 so the bar stays inside the frame.
				float v = ((right - left) * value01 + left);
				int marg = 0;
				float valueRight = right - marg - _LineWidth;
				float valueLeft = left + marg + _LineWidth;

				if (v > valueRight)
					v = valueRight;


				// With value01 0, v equals left, so no bar is drawn.
				if (v > valueLeft)
				{
					using (SKPath path = new SKPath())
					{
						path.AddRect(new SKRect(valueLeft, top + marg, v, bottom - marg), SKPathDirection.Clockwise); ;
						canvas.DrawPath(path, paint);
					}
				}


				paint.Style = SKPaintStyle.StrokeAndFill;
				paint.StrokeWidth = 2;

				float center = (left + right) / 2;

				// The centre line takes the background colour when the bar covers it, and the
				// frame colour otherwise.
				paint.Color = v > center ? _BackgroundColor : _FrameColor;


				using (SKPath path = new SKPath())
				{
					path.MoveTo(center, bottom);
					path.LineTo(center, top);

					canvas.DrawPath(path, paint);
				}
			}
		}

		public bool IMouseNeededFlag_IsNeed()
		{
			return true;
		}
	}

}
