/*
 * Draws one equalizer band as a vertical scale with a movable value mark. The user changes it by
 * dragging or, when a remote control is present, with the up and down keys. The band value is kept
 * in _Value on a fixed -5..5 display scale. SetValue converts an outside value into that scale,
 * and GetValue converts it back using the min and max saved by SetValue. Painting records the
 * scale's top and bottom in pixels, and touch handling reads them to turn a pointer row into a
 * value. Changes go to the owner through IEqualizerIternalApi, keyed by the band index.
 */
using static CPC.PlatformDepended;
using PriroRel.FtvAppWindows;
using PriroRel.MyViews.Helpers;
using PriroRel.MyViews.Skia;
using PriroRel.VideoPanels.Equalizer;
using JalneRia;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using System;
using UIC;
using UIC.Actions;
using UIC.AppWindows;
using UIC.Helpers;
using UIC.Managers;
using UIC.PlatformDepended;
using static UIC.PlatformDepended.API;
using Xamarin.Forms;
namespace PriroRel.MyViews
{
    internal class EqBandView : SKCanvasView, IMouseNeededFlag, IChangeColor, IMyFocusable
    {
        /// <summary>
        /// Half-range of the display scale: +_MAX_VALUE is the top of the scale, -_MAX_VALUE the
        /// bottom, and zero the middle.
        /// </summary>
        public const float _MAX_VALUE = 5;

        public float _Value = 0;

        float _TextSize = DisplayState.DipToPixels(Dimentions.Font_Small);

        string _Caption;
        public IEqualizerIternalApi _OwnerApi;
        public int _Index;

        SKColor _Color;

        SKColor _BackColor;

        public FormsMyControlHelper _FormsMyControlHelper;
        const bool DRAW_VALUE = false;

        public EqBandView(int capValue, IEqualizerIternalApi owner, int index, AppWindow w)
        {
            int nv = capValue;
            // Values of 1000 and above are shown in whole thousands with a k suffix, using integer
            // division: 16000 gives "16k" and 1500 gives "1k". Smaller values are shown as they
            // are.
            _Caption = nv < 1000 ? nv.ToString() : (nv / 1000).ToString() + "k";

            _OwnerApi = owner;
            _Index = index;

            _LineWidth = DisplayState.DipToPixels(2.0);
            // Vertical padding is reserved only when a remote control is present, the same
            // condition under which the band becomes focusable. It equals the line width plus the
            // channel item border.
            _Padding = InputTypeManager.bRcPressent ? _LineWidth + DisplayState.DipToPixels(Dimentions.ChannelsItemsBorderDip) : 0;
            _ValueMarkWidth = DisplayState.DipToPixels(4.0);

            _Color = MyColors.MainColor.ToSkColor();
            _BackColor = SKColors.Transparent;

            PaintSurface += MyPaintSurface;
            Touch += EqBandView_Touch;
            EnableTouchEvents = true;

            _FormsMyControlHelper = new FormsMyControlHelper(this, MyColors.Transparent);
            if (InputTypeManager.bRcPressent)
            {
                _FormsMyControlHelper.IsFocusable = true;
                _FormsMyControlHelper.MyKeyPress += EqualizerBandControl_KeyPress;
            }
        }

        public void InvalidateFromModel()
        {
            InvalidateSurface();
        }

        public void OnDestroy()
        {


        }

        /// <summary>
        /// Pixel rows of the scale's top and bottom. Each paint writes them, and touch handling
        /// reads them to map a pointer row to a value.
        /// </summary>
        float _Top;
        float _Bottom;

        float _LineWidth;
        float _ValueMarkWidth;
        float _Padding;

        private void EqBandView_Touch(object sender, SKTouchEventArgs e)
        {
            var type = e.ActionType;
            switch (type)
            {
                case SKTouchAction.Exited:
                    _FormsMyControlHelper.OnMouseOverLeave();
                    break;
                case SKTouchAction.Entered:
                    _FormsMyControlHelper.OnMouseOverEnter();
                    break;
                case SKTouchAction.Moved:
                    {
                        if (e.MouseButton == SKMouseButton.Left)
                        {

                            var y = e.Location.Y;
                            if (y >= _Top && y <= _Bottom)
                            {
                                // Maps the row linearly: the top gives +5, the middle 0 and the
                                // bottom -5. With _Top 0 and _Bottom 100, y 25 gives v 50,
                                // (25-50)/50*5 = -2.5, negated to 2.5. Each move sends the
                                // converted value to the owner; the change notification follows
                                // only on release.
                                y = y - _Top;
                                var v = (_Bottom - _Top) / 2;
                                _Value = -((y - v) / v * _MAX_VALUE);

                                InvalidateSurface();

                                _OwnerApi.IEqualizerIternalApi_SetEqualizervalue((short)_Index, GetValue());
                            }
                            e.Handled = true;
                        }
                    }
                    break;
                case SKTouchAction.Pressed:
                    _FormsMyControlHelper.OnPressed(false);
                    (AppWindowsManager.CurrentWindow as AppWindowForms).FocusManager.DoRequestFocus(this);
                    e.Handled = true;
                    break;
                case SKTouchAction.Released:
                    _FormsMyControlHelper.OnReleased(false);
                    _OwnerApi.IEqualizerIternalApi_OnBandValueChange((short)_Index);
                    e.Handled = true;
                    break;
            }
        }

        private void MyPaintSurface(object sender, SKPaintSurfaceEventArgs args)
        {
            SKCanvas canvas = args.Surface.Canvas;

            _Top = 0;
            float w = DisplayState.DipToPixels(Width);
            float h = DisplayState.DipToPixels(Height);

            if (w <= 0)
                return;

            // The scale starts below the padding and ends 10 px plus the padding above the bottom
            // edge.
            _Top = _Padding;
            float cap_centerY = 10;
            _Bottom = h - 1 - 0 - _Padding - cap_centerY;
            float left = 0;
            float right = w - 1;

            float middle = (_Bottom + _Top) / 2;

            float strlenh = (right - left) / 10;
            int count = 5;

            canvas.Clear(_BackColor);

            using (SKPaint pnt = new SKPaint { Style = SKPaintStyle.StrokeAndFill, Color = _Color, StrokeWidth = _LineWidth })
            {
                using (SKPath path = new SKPath())
                {
                    float centerX = (right + left) / 2;

                    path.MoveTo((centerX - strlenh), middle);
                    path.LineTo((centerX + strlenh), middle);

                    path.MoveTo((centerX - strlenh), _Top);
                    path.LineTo((centerX + strlenh), _Top);

                    path.MoveTo((centerX - strlenh), _Bottom);
                    path.LineTo((centerX + strlenh), _Bottom);

                    // Long ticks at the top, middle and bottom are a fifth of the view width; the
                    // short ticks are half as wide. Four short ticks sit on each side of the
                    // middle, a fifth of the half-height apart. Together they split each half into
                    // five steps, one per unit of _Value.
                    var dist_v = (_Bottom - middle) / count;

                    var center = centerX - strlenh / 2;
                    var cen2 = centerX + strlenh / 2;
                    for (int i = 1; i < count; i++)
                    {
                        var y = middle + i * dist_v;
                        path.MoveTo(center, y);
                        path.LineTo(cen2, y);

                        y = middle - i * dist_v;
                        path.MoveTo(center, y);
                        path.LineTo(cen2, y);

                    }

                    var value = _Value;
                    if (value < -_MAX_VALUE)
                        value = -_MAX_VALUE;
                    if (value > _MAX_VALUE)
                        value = _MAX_VALUE;

                    // Inverse of the touch mapping: y = middle - (middle - _Top)/5 * value. With
                    // _Top 0 and middle 50, a value of 2.5 lands at y 25. The mark leaves a fifth
                    // of the width free on each side and is _ValueMarkWidth tall.
                    value = -(middle - _Top) / 5 * value + middle;
                    var strlenh2 = (right - left) / 5;

                    path.AddRect(new SKRect(left + strlenh2, value - _ValueMarkWidth / 2, right - strlenh2, value + _ValueMarkWidth / 2));

                    canvas.DrawPath(path, pnt);
                }
            }
        }

        /// <summary>
        /// Used by the key handler. It redraws and writes the band straight to the engine's
        /// equalizer when one is returned. It then notifies the owner of the change, without going
        /// through IEqualizerIternalApi_SetEqualizervalue as dragging does.
        /// </summary>
        private void Value2Equalizer()
        {
            InvalidateSurface();

            bool emb;
            var eq = CPC.Engines.Main.GetEqualizer(false, out emb);

            if (eq != null)
            {
                short s = GetValue();
                eq.SetBand((short)_Index, s);
            }

            _OwnerApi.IEqualizerIternalApi_OnBandValueChange((short)_Index);
        }

        #region IChangeColor Members

        public Color _TempColor = MyColors.Transparent;
        public void MySetBackgroundColor(Color color)
        {
            _TempColor = color;
            // Keeps the Forms color for GetTempBackgroundColor and a Skia copy that painting
            // clears the canvas with.
            _BackColor = color.ToSkColor();
            InvalidateSurface();
        }

        public Color GetTempBackgroundColor()
        {
            return _TempColor;
        }

        #endregion

        /// <summary>
        /// Converts v from [min, max] to the -5..5 scale and saves min and max for GetValue. With
        /// min -12 and max 12, v 6 becomes (6+12)*10/24-5 = 2.5. When the range is 0.01 wide or
        /// less, v is stored unscaled.
        /// </summary>
        public void SetValue(float v, float min, float max)
        {
            _OrigenalMin = min;
            _OrigenalMax = max;
            if (max - min > 0.01)
            {
                v -= min;
                v *= 10 / (max - min);
                v += -5;
            }

            _Value = v;

            InvalidateSurface();
        }


        float _OrigenalMin;
        float _OrigenalMax;

        /// <summary>
        /// Inverse of SetValue, truncated by the cast to short: with min -12 and max 12, a _Value
        /// of 2.5 gives 7.5/10*24-12 = 6.
        /// </summary>
        public short GetValue()
        {
            return (short)((_Value + 5) / 10 * (_OrigenalMax - _OrigenalMin) + _OrigenalMin);
        }

        #region IMouseNeededFlag Members

        public bool IMouseNeededFlag_IsNeed()
        {
            return true;
        }

        #endregion

        private void EqualizerBandControl_KeyPress(object sender, UICKeyEventArgs args, ref bool handled)
        {
            // Up and down move the value in 0.25 steps clamped to ±_MAX_VALUE, which gives 40
            // steps over the scale. Only key-down acts, but both down and up are marked handled.
            // Back and Enter both confirm through OnOkInBand.
            switch (args.UpdatedKey)
            {
                case MyKeycode.DPAD_UP:
                    if (args.bIsDown)
                    {
                        UiSounds.PlayUp();
                        _Value = Math.Min(_MAX_VALUE, _Value + 0.25f);
                        Value2Equalizer();
                    }
                    handled = true;
                    break;
                case MyKeycode.DPAD_DOWN:
                    if (args.bIsDown)
                    {
                        UiSounds.PlayDown();
                        _Value = Math.Max(-_MAX_VALUE, _Value - 0.25f);
                        Value2Equalizer();
                    }
                    handled = true;
                    break;
                case MyKeycode.BACK:
                case MyKeycode.ENTER:
                    if (args.bIsDown)
                    {
                        UiSounds.PlayClick();
                        _OwnerApi.IEqualizerIternalApi_OnOkInBand();
                    }
                    handled = true;
                    break;
            }
        }

        #region IMyFocusable Members

        public bool IMyFocusable_IsFocusable()
        {
            return true;
        }

        public void IMyFocusable_OnFocus(bool hasFocus)
        {
            _FormsMyControlHelper.OnFocused3(hasFocus);
            InvalidateSurface();
        }

        public FormsMyControlHelper IMyFocusable_Get()
        {
            return _FormsMyControlHelper;
        }

        public bool IMyFocusable_OnMyKeyCode(UICKeyEventArgs args)
        {
            return _FormsMyControlHelper.CallKeyPress(args);
        }

        public UICRect IMyFocusable_GetCurrentFocusRectOrBounds()
        {
            return Bounds.ToUICRect();
        }
        #endregion

    }

}
