/*
 * Shows subtitles either as bitmaps placed by fractional rectangles or as text lines in a bold
 * monospace font, drawn with an outline or a background box. UpdateBitmap and SetLines3 replace
 * the content under a lock on the view and then call MyInvalidate. Painting draws the bitmaps when
 * any are held and the text otherwise. Setting text disposes all bitmaps, and a bitmap without the
 * ext flag disposes the earlier ones. Colors come from AVSettings and are refreshed through its
 * change event until the view leaves its parent.
 */
using CPC.Engines;
using CPC.Engines.Settings;
using NoPCL;
using PriroRel.MyViews.Skia;
using JalneRia;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using System;
using System.Collections.Generic;
using UIC;
using Xamarin.Forms;
namespace PriroRel.MyViews
{

    internal class SubtitlesView : SKCanvasView
    {
        List<BaseEngine.BitmapSubtitlesParams> _Bitmaps = new List<BaseEngine.BitmapSubtitlesParams>();

        string _Lines;

        int _CharsPerLine;

        float _LeftBorder;

        public SKColor Subtitles_FontColor;
        public SKColor Subtitles_FontPerimeterColor;
        public SKColor Subtitles_BackgroundColor;
        SimpleEventHandler _LongPressClick;
        SimpleEventHandler _Click;

        public SubtitlesView()
        {
            BackgroundColor = MyColors.Transparent;

            _LeftBorder = Dimentions.LeftRightBorder;

            AVSettings.OnSubtitlesColorChanged += UpdateColors;
            UpdateColors();

            EnableTouchEvents = true;
            Touch += SubtitlesSkiaView_Touch;
            PaintSurface += SubtitlesView_PaintSurface;
        }

        private void SubtitlesSkiaView_Touch(object sender, SKTouchEventArgs e)
        {
            // A press calls the click handler, and marks the event handled, only when a handler
            // has been set.
            switch (e.ActionType)
            {
                case SKTouchAction.Pressed:
                    if (_Click != null)
                    {
                        e.Handled = true;
                        _Click();
                    }
                    break;
            }
        }

        protected override void OnParentSet()
        {
            base.OnParentSet();
            // Removing the view from its parent unsubscribes from the color event, so the settings
            // no longer hold a reference to this view.
            if (Parent == null)
                AVSettings.OnSubtitlesColorChanged -= UpdateColors;

        }

        private void UpdateColors()
        {
            Subtitles_FontColor = Xamarin.Forms.Color.FromUint(AVSettings.SubtitlesColor).ToSkColor();
            Subtitles_FontPerimeterColor = Xamarin.Forms.Color.FromUint(AVSettings.SubtitlesPerimeterColor).ToSkColor();
            Subtitles_BackgroundColor = Xamarin.Forms.Color.FromUint(AVSettings.SubtitlesBackRectColorARGB).ToSkColor();
        }
        private void DestoryBitmaps()
        {
            // Each bitmap is disposed as an SKBitmap and its reference cleared before the list is
            // emptied. Both content setters and OnDestroy use this.
            foreach (var v in _Bitmaps)
            {
                ((SKBitmap)v.FrameworkBitmap).Dispose();
                v.FrameworkBitmap = null;
            }
            _Bitmaps.Clear();
        }

        public void OnDestroy()
        {
            DestoryBitmaps();
        }

        public void UpdateBitmap(BaseEngine.BitmapSubtitlesParams p)
        {

            lock (this)
            {
                // A null or non-ext bitmap replaces the current set, while an ext bitmap is
                // appended, so several can show at once. Null only clears.
                if (p == null || !p.ext)
                    DestoryBitmaps();

                if (p != null)
                    _Bitmaps.Add(p);
            }


            MyInvalidate();
        }

        public void SetLines3(int charsPerLine, string lines)
        {
            lock (this)
            {
                // Text replaces any bitmaps. If the text is unchanged and no bitmaps were shown,
                // nothing on screen changes, so the method returns early. A charsPerLine of 0
                // falls back to 40.
                var hasBitmap = _Bitmaps.Count > 0;

                DestoryBitmaps();

                if (lines == _Lines && !hasBitmap)
                    return;
                _Lines = lines;

                _CharsPerLine = charsPerLine == 0 ? 40 : charsPerLine;
            }

            MyInvalidate();
        }

        public void MyInvalidate()
        {
            // While the view has no positive size, it copies its parent's size into WidthRequest
            // and HeightRequest and returns without invalidating. With no parent, or a parent
            // without size, nothing happens. Exceptions here, such as a parent that is not a View,
            // are discarded.
            var w = Width;
            var h = Height;
            if (w <= 0 || h <= 0)
            {
                try
                {
                    if (Parent == null)
                        return;

                    var w2 = ((View)Parent).Width;
                    var h2 = ((View)Parent).Height;
                    if (w2 > 0 && h2 > 0)
                    {
                        w = w2;
                        h = h2;

                        WidthRequest = w;
                        HeightRequest = h;

                    }
                    else
                        return;
                }
                catch
                {

                }
                return;
            }

            InvalidateSurface();
        }

        public void SetLongPressEvent(SimpleEventHandler evClick, SimpleEventHandler evLong)
        {
            _LongPressClick = evLong;
            _Click = evClick;
        }


        private void SubtitlesView_PaintSurface(object sender, SKPaintSurfaceEventArgs args)
        {
            SKCanvas canvas = args.Surface.Canvas;

            float w = DisplayState.DipToPixels(Width);
            float h = DisplayState.DipToPixels(Height);

            canvas.Clear(SKColors.Transparent);


            try
            {
                if (_Bitmaps.Count > 0)
                {
                    using (SKPaint window = new SKPaint())
                    {
                        window.IsAntialias = true;
                        window.FilterQuality = SKFilterQuality.High;



                        foreach (var bp in _Bitmaps)
                        {

                            SKRect dest;
                            if (AVSettings.SubtitlesScale == 1)
                            {
                                // Bitmap rectangles are fractions of the view, multiplied by the
                                // pixel width and height.
                                dest = new SKRect((int)(w * bp.Left), (int)(h * bp.Top), (int)(w * bp.Right), (int)(h * bp.Bottom));
                            }
                            else
                            {
                                // Any other scale resizes the rectangle about its center. Left
                                // 0.2, Right 0.8, Top 0.8, Bottom 0.9 at scale 1.5 gives width 0.9
                                // and height 0.15 around (0.5, 0.85). The bitmap then spans
                                // 0.05..0.95 across and 0.775..0.925 down.
                                var nw = (bp.Right - bp.Left) * AVSettings.SubtitlesScale;
                                var nh = (bp.Bottom - bp.Top) * AVSettings.SubtitlesScale;

                                var oldCenterX = ((bp.Right + bp.Left) / 2);
                                var oldCenterY = ((bp.Bottom + bp.Top) / 2);


                                var nl = oldCenterX - nw / 2;
                                var nt = oldCenterY - nh / 2;

                                dest = new SKRect((int)(w * (nl)), (int)(h * (nt)), (int)(w * (nl + nw)), (int)(h * (nt + nh)));
                            }



                            canvas.DrawBitmap((SKBitmap)bp.FrameworkBitmap, dest, window);
                        }
                    }
                }
                else if (!string.IsNullOrEmpty(_Lines))
                {
                    string[] lines = Tools.MyStrings.SplitLines(_Lines);

                    var left = _LeftBorder;
                    using (SKPaint pnt = new SKPaint { Style = SKPaintStyle.StrokeAndFill, Typeface = SKTypeface.FromFamilyName("Consolas", SKFontStyle.Bold), IsAntialias = true })
                    {
                        // The block is sized for at least the longest line, so no line is wider
                        // than the assumed character count.
                        var cpl = _CharsPerLine == 0 ? 40 : _CharsPerLine;

                        int maxLen = Tools.MyStrings.SubsMaxLinesLen(lines);
                        if (maxLen > cpl)
                            cpl = maxLen;
                        float divider = 1;
                        // The character width is taken as a fifth of five W characters. Text size
                        // is scaled so that min(40, cpl) characters fill the width between the
                        // borders, then multiplied by SubtitlesScale and capped at
                        // MaxSubtitlesSize. For example, if five W measure 50 px and cpl is 40,
                        // the block is 400 px, and 1000 px of free width gives a divider of 2.5.
                        var width = (float)DisplayState.DipToPixels(pnt.MeasureText("WWWWW")) * Math.Min(40, cpl) / 5;
                        divider = (w - _LeftBorder * 2) / width;
                        pnt.TextSize = (float)Math.Min(pnt.TextSize * divider * AVSettings.SubtitlesScale, OSDValues.Subtitles.MaxSubtitlesSize);

                        // The width is measured again at the new size for all cpl characters. x
                        // centers that block, so every line starts at the same left edge.
                        width = pnt.MeasureText("WWWWW") * cpl / 5;

                        var vStrHeight = pnt.TextSize + 1;

                        // The first line sits three line heights plus the border above the bottom.
                        // It moves one line down when there are at most two lines, then up by half
                        // a line. With h 600, line height 31 and border 20: 600-93-20 = 487, plus
                        // 31 for two lines is 518, minus 15.5 gives 502.5.
                        var y = h - 3 * vStrHeight - _LeftBorder;
                        if (lines.Length <= 2)
                            y += vStrHeight;

                        y -= vStrHeight / 2;

                        var x = (w - width) / 2;

                        foreach (var val in lines)
                        {
                            DrawLine(val, canvas, pnt, x, y);
                            y += vStrHeight;
                        }

                    }
                }

            }
            catch
            {

            }

        }

        const int Delta = 8;

        /// <summary>
        /// Draws one line in which characters 16..23 are color codes and are not drawn themselves.
        /// Each code sets the fill to palette index code-16 and the outline to white for indexes
        /// 0..3 or black for 4..7. Text between codes is drawn as separate segments, each placed
        /// after the previous one plus the border. For char 17 followed by "Hi", the code sets red
        /// with a white outline, and "Hi" is drawn in red.
        /// </summary>
        void DrawLine(string text, SKCanvas canvas, SKPaint paint, float l, float t)
        {
            var h = paint.TextSize;

            var start = 0;
            var i = 0;
            var len = text.Length;

            var outline = Subtitles_FontPerimeterColor;
            var inside = Subtitles_FontColor;

            while (i < len)
            {
                // If the scan finds no further code, i stays at len, so this pass draws the rest
                // of the text and ends the loop.
                i = len;
                for (var j = start; j < len; j++)
                {
                    char cc = text[j]; // 16 17 18 19 20 21 22 23
                    var newColorIndex = cc - 16;
                    if (newColorIndex >= 0 && newColorIndex <= 7)
                    {
                        i = j;
                        break;
                    }
                }
                if (i > start)
                {
                    var s = text.Substring(start, i - start);

                    int i1;
                    int i2;
                    Tools.MyStrings.DetectLeftRightSpaces(s, out i1, out i2);

                    // The outline width is the smaller of PixelsToDip(3) and a twelfth of the text
                    // size.
                    float border = (float)Math.Min(DisplayState.PixelsToDip(3), paint.TextSize / 12);

                    var rect = default(SKRect);


                    paint.MeasureText(s, ref rect);

                    var w = rect.Width;
                    // t is the top of the line. Subtracting FontMetrics.Top, which is negative,
                    // moves the baseline down by the ascent, less 12 (Delta * 1.5).
                    float t1 = t - paint.FontMetrics.Top - Delta * 1.5f + border / 2;
                    float t2 = t + border / 2;

                    {
                        if (AVSettings.bSubtititlesBackRect)
                        {
                            // In box mode no outline is drawn. Instead a box covers the segment
                            // minus its leading and trailing spaces counted by
                            // DetectLeftRightSpaces. The box is widened by one average character
                            // width, half on each side, and is the text height plus 2 tall.
                            float last1 = w / s.Length;

                            var left1 = paint.MeasureText(s.Substring(0, i1));
                            var ss = s.Substring(i1, s.Length - i2 - i1);
                            var right1 = paint.MeasureText(ss);

                            paint.Color = Subtitles_BackgroundColor;
                            paint.Style = SKPaintStyle.StrokeAndFill;
                            paint.StrokeWidth = 0;
                            canvas.DrawRect(l + left1 - last1 / 2, t2 - 1, right1 + last1, h + 2, paint);
                        }
                        else
                        {
                            paint.Color = outline;
                            paint.Style = SKPaintStyle.Stroke;
                            paint.StrokeWidth = border;
                            canvas.DrawText(s, l + border / 2, t1, paint);
                            paint.Style = SKPaintStyle.Fill;
                        }

                        // The fill text is drawn in both modes, over the outline or over the box.
                        paint.Color = inside;
                        canvas.DrawText(s, l + border / 2, t1, paint);
                        l += w + border;
                    }

                }
                if (i < len)
                {
                    char cc1 = text[i];
                    var newColorIndex = cc1 - 16;
                    if (newColorIndex >= 0 && newColorIndex <= 7)
                    {
                        inside = GetColor(newColorIndex);
                        outline = newColorIndex >= 4 ? SKColors.Black : SKColors.White;
                    }
                    start = i + 1;
                }
            }
        }
        static SKColor[] g_Colors;
        public static SKColor GetColor(int index)
        {
            if (g_Colors == null)
            {
                g_Colors = new SKColor[] {SKColors.Black,
                    SKColors.Red,
                    SKColors.Green,
                    SKColors.Yellow,
                    SKColors.Blue,
                    SKColors.Magenta,
                    SKColors.Cyan,
                    SKColors.White,

                };
            }

            // The palette is built on first use, and masking with 7 maps any index onto its eight
            // entries.
            return g_Colors[index & 7];
        }

    }

}
