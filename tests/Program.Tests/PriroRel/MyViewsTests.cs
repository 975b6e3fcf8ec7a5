/*
 * Tests the Skia-drawn volume wedge and subtitle views by laying each out at a fixed size,
 * capturing what it paints through `Paint`, and checking chosen pixels, and by feeding touches
 * through `Touch`. `Paint` keeps only the frame painted by the given action, so a check never
 * reads the frame from the initial layout. The constructor and `Dispose` reset the shared static
 * colour scheme, mute flag and subtitle scale, so each test starts from the same state. Any test
 * that changes those statics relies on that reset.
 */
using System;
using System.Collections.Generic;
using BaseEngine;
using CPC.Engines;
using CPC.Engines.Settings;
using JalneRia;
using PriroRel.MyViews;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using Xamarin.Forms;
using Xunit;

namespace Program.Tests.PriroRel
{
    // The Forms views of src/PriroRel/MyViews, driven as their users (OSD, playback) and renderers drive them.
    public class MyViewsTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test and calls `Dispose` after it, so this runs
        /// before every test.
        /// </summary>
        public MyViewsTests()
        {
            MyColors.OnColorScheme(false, false, false);
            Audio._m.bMute = false;
            AVSettings.SubtitlesScale = 1;
        }

        public void Dispose()
        {
            Audio._m.bMute = false;
            AVSettings.SubtitlesScale = 1;
        }

        // Lays the view out to w x h (as the platform does) and returns what it paints then.
        static SKBitmap Paint(SKCanvasView view, double w, double h, Action action = null)
        {
            // The handler stays attached to the view, so a later `Paint` on the same view adds
            // another handler; each handler overwrites `painted` with the newest frame.
            SKBitmap painted = null;
            view.PaintSurface += (s, e) => painted = SKBitmap.FromImage(e.Surface.Snapshot());
            view.Layout(new Rectangle(0, 0, w, h));
            if (action != null)
            {
                // Clears the frame painted by the layout above, so only what the action causes is
                // returned; if the action paints nothing, the result is null.
                painted = null;
                action();
            }
            return painted;
        }

        /// <summary>
        /// Sends touch id 1 with the left mouse button at height 10; every action except `Released`
        /// is reported as in contact.
        /// </summary>
        static void Touch(SKCanvasView view, SKTouchAction action, float x)
        {
            ((ISKCanvasViewController)view).OnTouch(new SKTouchEventArgs(1, action, SKMouseButton.Left, SKTouchDeviceType.Mouse, new SKPoint(x, 10), action != SKTouchAction.Released));
        }

        [Fact]
        public void Volume_paints_the_wedge_to_its_value_and_reports_the_slider()
        {
            MyColors.VolumeBackground = Color.FromRgba(0, 0, 255, 255);
            MyColors.VolumeValueBackground = Color.FromRgba(255, 0, 0, 255);
            MyColors.VolumeBackgroundInMuteState = Color.FromRgba(0, 255, 0, 255);
            var view = new VolumeView();

            // At 0.5 on a 200-wide view, x 60 on the bottom row is filled and x 140 is not; at the
            // top, the right end (190) is drawn but x 140 is transparent, so the background is a
            // wedge rising to the right.
            var bmp = Paint(view, 200, 40, () => view.SetValume(0.5));
            Assert.Equal(SKColors.Red, bmp.GetPixel(60, 33));
            Assert.Equal(SKColors.Blue, bmp.GetPixel(140, 33));
            Assert.Equal(SKColors.Blue, bmp.GetPixel(190, 8));
            Assert.Equal(0, bmp.GetPixel(140, 8).Alpha);

            // A value above 1 is expected to fill the bottom row all the way to x 190.
            view.SetValume(1.7);
            bmp = Paint(view, 200, 40, () => view.SetValume(1.7));
            Assert.Equal(SKColors.Red, bmp.GetPixel(190, 33));

            // While muted, the mute colour replaces both the value and background colours.
            Audio._m.bMute = true;
            bmp = Paint(view, 200, 40, () => view.SetValume(0.5));
            Assert.Equal(SKColors.Lime, bmp.GetPixel(60, 33));
            Assert.Equal(SKColors.Lime, bmp.GetPixel(140, 33));

            var changes = new List<string>();
            view.VolumeManualChanging += (v, up) => changes.Add(v + " " + up);
            // The three touches are expected to produce exactly two reports, "1 False" and then "0
            // True"; the second move at 194 adds none.
            Touch(view, SKTouchAction.Moved, 100.2f);
            Touch(view, SKTouchAction.Moved, 194);
            Touch(view, SKTouchAction.Released, 6);
            Assert.Equal(new[] { "1 False", "0 True" }, changes);
        }

        /// <summary>
        /// Loose colour bands, because anti-aliased glyph edges blend the fill and outline colours.
        /// </summary>
        static bool IsGreen(SKColor c) => c.Alpha == 255 && c.Green > 100 && c.Red < 60 && c.Blue < 60;
        static bool IsBlack(SKColor c) => c.Alpha == 255 && c.Red < 30 && c.Green < 30 && c.Blue < 30;

        [Fact]
        public void Text_subtitles_fit_the_width_centred_and_change_colour_after_a_code()
        {
            var view = new SubtitlesView();
            // Thirty wide glyphs at size 20 would overflow 400 pixels, so inked columns between
            // 4..14 and 384..396 show the line is shrunk to fit with about equal margins.
            var bmp = Paint(view, 400, 200, () => view.SetLines3(20, new string('W', 30)));
            int minX = int.MaxValue, maxX = -1, minY = int.MaxValue;
            for (int x = 0; x < 400; x++)
                for (int y = 0; y < 200; y++)
                    if (bmp.GetPixel(x, y).Alpha > 0)
                    {
                        minX = Math.Min(minX, x);
                        maxX = Math.Max(maxX, x);
                        minY = Math.Min(minY, y);
                    }
            Assert.InRange(minX, 4, 14);
            Assert.InRange(maxX, 384, 396);
            Assert.True(minY > 100, "at the bottom");

            // The control character between "AB" and "CD" is expected to switch the colour for the
            // text after it.
            bmp = Paint(view, 400, 200, () => view.SetLines3(4, "AB\u0012CD"));
            int greenMin = int.MaxValue, blackMax = -1;
            for (int x = 0; x < 400; x++)
                for (int y = 0; y < 200; y++)
                {
                    var c = bmp.GetPixel(x, y);
                    if (IsGreen(c)) greenMin = Math.Min(greenMin, x);
                    if (IsBlack(c)) blackMax = Math.Max(blackMax, x);
                }
            Assert.True(blackMax > 0 && greenMin < 400, "AB outlined black, CD green");
            // Every black pixel lies left of every green one, so the switch happens only at the
            // code.
            Assert.True(blackMax < greenMin, "AB before the code keeps the subtitles' colour");

            bool clicked = false;
            // A press counts as the click, with no long press needed.
            view.SetLongPressEvent(() => clicked = true, null);
            Touch(view, SKTouchAction.Pressed, 10);
            Assert.True(clicked);
        }

        [Fact]
        public void Text_subtitles_before_a_size_paint_nothing_and_ask_for_the_parents_size()
        {
            // The parent has a size, but the subtitle view itself is never laid out.
            var parent = new StackLayout();
            parent.Layout(new Rectangle(0, 0, 400, 200));
            var view = new SubtitlesView();
            parent.Children.Add(view);
            bool painted = false;
            view.PaintSurface += (s, e) => painted = true;

            // With no size of its own, the view paints nothing and requests its parent's 400x200
            // instead.
            view.SetLines3(0, "Hello");

            Assert.False(painted);
            Assert.Equal(400, view.WidthRequest);
            Assert.Equal(200, view.HeightRequest);
        }

        static BitmapSubtitlesParams RedBitmap(bool ext)
        {
            var b = new SKBitmap(10, 10);
            b.Erase(SKColors.Red);
            // The fractions place the bitmap at x 100..300 and y 150..190 in a 400x200 view.
            return new BitmapSubtitlesParams { Left = .25f, Top = .75f, Right = .75f, Bottom = .95f, ext = ext, FrameworkBitmap = b };
        }

        [Fact]
        public void Bitmap_subtitles_land_at_their_fractions_scaled_about_their_centre()
        {
            var view = new SubtitlesView();
            var first = RedBitmap(false);
            var bmp = Paint(view, 400, 200, () => view.UpdateBitmap(first));
            // The corner checks sit just inside and just outside the 100..300 by 150..190 box.
            Assert.Equal(SKColors.Red, bmp.GetPixel(101, 151));
            Assert.Equal(SKColors.Red, bmp.GetPixel(298, 188));
            Assert.Equal(0, bmp.GetPixel(98, 151).Alpha);
            Assert.Equal(0, bmp.GetPixel(101, 192).Alpha);

            // At scale 1.5 about the box centre (200, 170), the 200x40 box grows to 300x60, so it
            // spans x 50..350 and y 140..200.
            AVSettings.SubtitlesScale = 1.5;
            var second = RedBitmap(true);
            bmp = Paint(view, 400, 200, () => view.UpdateBitmap(second));
            Assert.Equal(SKColors.Red, bmp.GetPixel(51, 141));
            Assert.Equal(SKColors.Red, bmp.GetPixel(348, 199));
            // The first bitmap is still held after the second arrives.
            Assert.NotNull(first.FrameworkBitmap);

            // After a third update, both earlier bitmaps are released.
            view.UpdateBitmap(RedBitmap(false));
            Assert.Null(first.FrameworkBitmap);
            Assert.Null(second.FrameworkBitmap);

            var last = RedBitmap(true);
            view.UpdateBitmap(last);
            // Switching to text subtitles releases the bitmap currently shown.
            view.SetLines3(0, "Hello");
            Assert.Null(last.FrameworkBitmap);

            // A null update clears the bitmap, so the box centre is transparent.
            bmp = Paint(view, 400, 200, () => view.UpdateBitmap(null));
            Assert.Equal(0, bmp.GetPixel(200, 170).Alpha);
        }
    }
}
