/*
 * Paints the teletext page held by a TeletextRenderBase into a WPF Image: Render draws every cell
 * into a DrawingGroup and shows it as a DrawingImage, and MyInvalidate calls it only when the view
 * has a positive size. While walking the page string row by row, Render overwrites the first eight
 * cells of row 0 with the page and subpage number and applies in-row color control codes. It draws
 * codes in a fixed high range as 2×3 block mosaics and everything else as bold Courier New text.
 * The same pass writes the character grid, mosaic indices and cell metrics into the render base.
 * Left clicks go to the render base's GetNumberByClick, and a positive result selects that page on
 * the view.
 */
using System;
using Xamarin.Forms.Platform.WPF;
using Xamarin.Forms;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows;
using JalneRia;
using UIC;
using UIC.Teletext;
using PriroRel.MyViews;
using Image = System.Windows.Controls.Image;
using Point = System.Windows.Point;
using FlowDirection = System.Windows.FlowDirection;
using Brush = System.Windows.Media.Brush;
using SolidColorBrush = System.Windows.Media.SolidColorBrush;
using Stretch = System.Windows.Media.Stretch;

namespace PriroRel.WPF.Renderers
{
    class NativeTeletextRendererRenderer : ViewRenderer<View, Image>, PriroRel.MyViews.TeletextView.INativeTeletextRenderer
    {
        /// <summary>
        /// Bold monospace face used for the page glyphs; the width measurement in Render uses the
        /// window's font instead.
        /// </summary>
        Typeface _Font;
        TeletextRenderBase _CommonRender;
        TeletextView _View;

        public NativeTeletextRendererRenderer()
        {
            _Font = CreateMonoSpaceFont(true);
        }

        /// <summary>
        /// Created on the first GetColor call; index &amp; 7 keeps any index inside the eight
        /// entries, e.g. control code 0x12 gives 2, green.
        /// </summary>
        static SolidColorBrush[] g_ColorBrushes = null;
        public static SolidColorBrush GetColor(int index)
        {
            if(g_ColorBrushes == null)
            {
                g_ColorBrushes = new SolidColorBrush[]
                {
                    Brushes.Black,
                    Brushes.Red,
                    Brushes.Green,
                    Brushes.Yellow,
                    Brushes.Blue,
                    Brushes.Magenta,
                    Brushes.Cyan,
                    Brushes.White
                };
            }

            return g_ColorBrushes[index & 7];
        }
        public static Typeface CreateMonoSpaceFont(bool bold)
        {
            if (!bold)  // Typeface тупит, и запрос без FontWeights.Bold выдаёт жирный шрифт, поэтому разделяем
                return new Typeface("Courier New");
            else
                return new Typeface(
                      new System.Windows.Media.FontFamily("Courier New"),
                      FontStyles.Normal,
                      FontWeights.Bold,
                      FontStretches.Normal);
        }

        protected override void OnElementChanged(ElementChangedEventArgs<View> e)
        {
            base.OnElementChanged(e);

            if (e.OldElement != null)
            {
                Control.MouseDown -= Control_MouseDown;
                Control.MouseUp -= Control_MouseUp;
            }

            if (e.NewElement != null)
            {
                // The Image is created once; the Stretch set here is replaced by Uniform further
                // down on every attach.
                if(Control == null)
                {
                    SetNativeControl(new Image());
                    Control.Stretch = Stretch.Fill;
                }

                _View = (TeletextView)e.NewElement;
                _View.Renderer = this;
                // A fresh render base for each attached view, wrapping that view's API; its left
                // border is recomputed on each Render.
                _CommonRender = new TeletextRenderBase(_View.API);

                _CommonRender.LeftBorderDp = Dimentions.LeftRightBorder;

                Control.MouseDown += Control_MouseDown;
                Control.MouseUp += Control_MouseUp;
                Control.Stretch = Stretch.Uniform;

                Control.VerticalAlignment = VerticalAlignment.Stretch;
                Control.HorizontalAlignment = HorizontalAlignment.Stretch;
                Control.StretchDirection = StretchDirection.Both;
            }
        }

        private void Control_MouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        private void Control_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Only left clicks are mapped, at whole-DIP coordinates; non-positive results select
            // nothing, and the event is consumed for any button.
            if (e.ChangedButton == System.Windows.Input.MouseButton.Left)
            {
                Point p = e.GetPosition(Control);

                float xx = (int)p.X;
                float yy = (int)p.Y;

                int number = _CommonRender.GetNumberByClick(xx, yy);
                if(number > 0)
                {
                    _View.OnSelectPageByTouch(number);
                }
            }

            e.Handled = true;
        }
        /// <summary>
        /// Hands out the shared render base, whose metrics and text copies are filled in by Render.
        /// </summary>
        public UIC.Teletext.TeletextRenderBase GetBaseRender()
        {
            return _CommonRender;
        }
        public void MyInvalidate()
        {
            if (_View.Width > 0 && _View.Height > 0)
            {
                Render(_View.Width, _View.Height);
            }
        }

        TeletextRenderBase.TxtColor BrushToColor(Brush br)
        {
            var brush = br as SolidColorBrush;
            if (brush == null) return TeletextRenderBase.TxtColor.Black;

            var col = brush.Color;
            // Packs the brush's RGB into the low 24 bits on top of Black, e.g. pure red adds
            // 0xFF0000; brushes other than solid ones give Black.
            return TeletextRenderBase.TxtColor.Black + ((uint)col.R << 16) + ((uint)col.G << 8) + (uint)col.B;
        }
        void Render(double ControlWidth, double ControlHeight)
        {
            // Fixed to true here, so each cell is drawn and the branches that fill the color
            // arrays instead are not taken.
            bool drawLikePicture = true;
            _View._bFirstRendered = true;

            var ci = System.Globalization.CultureInfo.CurrentCulture;
            var dpi = DisplayState.Density;

            DrawingGroup drawingGroup = new DrawingGroup();

            using (var dc = drawingGroup.Open())
            {
                try
                {
                    // A transparent rectangle over the whole control gives the drawing the
                    // control's bounds, so the resulting DrawingImage keeps its full size and
                    // position even when the page draws less.
                    dc.DrawRectangle(Brushes.Transparent, null, new Rect(0, 0, ControlWidth - 1, ControlHeight - 1));

                    _CommonRender.ControlHeightDp = (float)ControlHeight;
                    _CommonRender.ControlWidthDp = (float)ControlWidth;

                    double actual_width = ControlWidth;
                    double actual_height = ControlHeight;
                    string PageString = _CommonRender.m_LastPage;
                    // Codes from this value up to this value plus 256 are mosaic cells; their
                    // offset from it goes to DrawPsevdo.
                    int base_div = 0xA500;

                    double char_height = ControlHeight / TeletextRenderBase.Rows;

                    // Font size chosen so one line of the font's line spacing fills one cell row.
                    double font_size = char_height / _Font.FontFamily.LineSpacing;
                    double resize = 1;
                    FormattedText ftxt = new FormattedText("WWWWW", ci, FlowDirection.LeftToRight,
                                                            new Typeface(App.g_UiWindow.FontFamily.Source), font_size,
                                                            Brushes.White, dpi);
                    // Page width taken as eight times the width of five W's, i.e. forty wide
                    // glyphs in the window's UI font.
                    double char_width = ftxt.Width * 8;
                    // Too wide: scale row height and font by the ratio, cap the font at
                    // MaxSubtitlesSize and measure again; e.g. a 400-wide control and a 500-wide
                    // page give resize 0.8.
                    if (char_width > actual_width + 1)
                    {
                        resize = actual_width / char_width;
                        char_height *= resize;
                        font_size *= resize;
                        font_size = Math.Min(font_size, OSDValues.Subtitles.MaxSubtitlesSize);
                        ftxt = new FormattedText("WWWWW", ci, FlowDirection.LeftToRight,
                                                            new Typeface(App.g_UiWindow.FontFamily.Source), font_size,
                                                            Brushes.White, dpi);

                        char_width = ftxt.Width * 8;
                    }
                    _CommonRender.CharHeightDp = (float)(char_height);
                    _CommonRender.CharWidthDp = (float)char_width / TeletextRenderBase.Columns;
                    // Borders center the grid: the leftover height is split above and below, the
                    // leftover width left and right.
                    _CommonRender.TopBorderDp = (float)(actual_height - _CommonRender.CharHeightDp * TeletextRenderBase.Rows) / 2;
                    _CommonRender.LeftBorderDp = (float)(actual_width - char_width) / 2;
                    Brush fgBrush = Brushes.White, bgBrush = Brushes.Black;

                    if (PageString == null)
                    {
                        // No page yet: only a black block the size of the grid is drawn.
                        if (drawLikePicture)
                            dc.DrawRectangle(Brushes.Black, null, new Rect(_CommonRender.LeftBorderDp, _CommonRender.TopBorderDp,
                                                                            char_width, _CommonRender.CharHeightDp * TeletextRenderBase.Rows));
                    }
                    else
                    {
                        int Position = 0;
                        double X = _CommonRender.LeftBorderDp, Y = _CommonRender.TopBorderDp;
                        // Vertical offset that centers the glyph's em height inside the cell.
                        double yShift = (_CommonRender.CharHeightDp - font_size) / 2;
                        string page_number = _CommonRender.m_CurrentPageNumber.ToString();
                        while (page_number.Length < 3) page_number = '_' + page_number;
                        string page_sub_number = _CommonRender.m_CurrentSubPageNumber.ToString();
                        if (page_sub_number.Length < 2) page_sub_number = '0' + page_sub_number;

                        // Pads short pages with blank cells by appending runs of spaces until the
                        // string reaches at least 1000 characters.
                        while (PageString.Length < 1000)
                            PageString += "                                                     ";
                        int Length = PageString.Length;

                        // Position runs on across rows, so each row consumes the next Columns
                        // characters; colors reset to white on black at the start of every row.
                        for (int row = 0; row < TeletextRenderBase.Rows; ++row)
                        {
                            bgBrush = Brushes.Black;
                            fgBrush = Brushes.White;

                            for (int column = 0; column < TeletextRenderBase.Columns && Position < Length; ++column, ++Position)
                            {
                                int code = PageString[Position];

                                // Metadata slot
                                if (row == 0 && column <= 7)
                                {
                                    // Row 0 always starts with the page header, e.g. page 100
                                    // subpage 2 gives 100/02 followed by two blanks.
                                    switch (column)
                                    {
                                        case 0:
                                            code = page_number[0];
                                            break;
                                        case 1:
                                            code = page_number[1];
                                            break;
                                        case 2:
                                            code = page_number[2];
                                            break;
                                        case 3:
                                            code = '/';
                                            break;
                                        case 4:
                                            code = page_sub_number[0];
                                            break;
                                        case 5:
                                            code = page_sub_number[1];
                                            break;
                                        default:
                                            code = ' ';
                                            break;
                                    }
                                }

                                // Control codes 0x10 to 0x17 pick the foreground by their low
                                // three bits, 0x1C sets a black background and 0x1D swaps the two;
                                // the choice holds until the row ends. Other codes below 0x2F
                                // change nothing.
                                if (code < 0x2F)
                                {
                                    switch (code)
                                    {
                                        case 0x10:
                                            fgBrush = GetColor(code & 7);
                                            break;
                                        case 0x11:
                                            fgBrush = GetColor(code & 7);
                                            break;
                                        case 0x12:
                                            fgBrush = GetColor(code & 7);
                                            break;
                                        case 0x13:
                                            fgBrush = GetColor(code & 7);
                                            break;
                                        case 0x14:
                                            fgBrush = GetColor(code & 7);
                                            break;
                                        case 0x15:
                                            fgBrush = GetColor(code & 7);
                                            break;
                                        case 0x16:
                                            fgBrush = GetColor(code & 7);
                                            break;
                                        case 0x17:
                                            fgBrush = GetColor(code & 7);
                                            break;
                                        case 0x1C:
                                            bgBrush = Brushes.Black;
                                            break;
                                        case 0x1D:
                                            {
                                                var t = bgBrush;
                                                bgBrush = fgBrush;
                                                fgBrush = t;
                                                break;
                                            }
                                    }
                                }

                                // Each background cell overlaps its neighbours by one unit on
                                // every side, so no gaps show between cells.
                                if (drawLikePicture)
                                    dc.DrawRectangle(bgBrush, null, new Rect(X - 1, Y - 1, _CommonRender.CharWidthDp + 2, _CommonRender.CharHeightDp + 2));
                                else
                                {
                                    _CommonRender.m_TextCopyOfPageColors[row, column] = BrushToColor(fgBrush);
                                    _CommonRender.m_TextCopyOfPageBkColors[row, column] = BrushToColor(bgBrush);
                                    _CommonRender.m_TextCopyOfPagePsevdo[row, column] = -1;
                                }

                                // The text copy defaults to a blank; only printable non-mosaic
                                // codes store their character, and mosaic cells store their index
                                // in the mosaic array instead. Cells below 0x20, control codes
                                // included, draw only their background.
                                _CommonRender.m_TextCopyOfPage[row, column] = ' ';
                                if (code >= 0x20)
                                {
                                    if (code >= base_div && code <= base_div + 256)
                                    {
                                        int psevdoChar = DrawPsevdo(code - base_div, fgBrush, drawLikePicture, dc, X, Y);
                                        _CommonRender.m_TextCopyOfPagePsevdo[row, column] = psevdoChar;
                                    }
                                    else
                                    {
                                        if (drawLikePicture)
                                        {
                                            ftxt = new FormattedText(((char)code).ToString(), ci, FlowDirection.LeftToRight, _Font, font_size, fgBrush, dpi);
                                            dc.DrawText(ftxt, new Point(X, Y + yShift));
                                        }
                                        _CommonRender.m_TextCopyOfPage[row, column] = (char)code;
                                    }
                                }

                                X += _CommonRender.CharWidthDp;
                            }

                            Y += _CommonRender.CharHeightDp;
                            X = _CommonRender.LeftBorderDp;
                        }
                    }
                }
                catch { }
                // Set after the try, so whatever was drawn before an exception is still shown.
                Control.Source = new DrawingImage(drawingGroup);
            }
        }

        /// <summary>
        /// Draws one 2×3 block mosaic for offsets 0x20–0x3F and 0x60–0x7F: the second range is
        /// folded onto the first, then 0x20 is removed, giving a 6-bit mask whose bits are
        /// top-left, top-right, middle-left, middle-right, bottom-left, bottom-right. For example
        /// 0x61 becomes 0x21, lighting top-left and bottom-right, and 0x7F lights all six. Returns
        /// that mask, or -1 when the offset is outside both ranges; it draws only when draw is
        /// true.
        /// </summary>
        int DrawPsevdo(int code, Brush font_color, bool draw, DrawingContext dc, double x, double y)
        {
            int PsevdoChar = -1;
            if ((code >= 0x20 && code <= 0x3F) || (code >= 0x60 && code <= 0x7F))
            {
                if (code > 0x40) code -= 0x20;
                // remove base offset
                code -= 0x20;
                PsevdoChar = code;

                x -= 1;
                y -= 1;

                double yBase = _CommonRender.CharHeightDp / 3;
                double xBase = _CommonRender.CharWidthDp / 2;

                // Blocks are a little larger than a third of the cell height and half its width,
                // and start one unit up and left, so they overlap and leave no seams.
                double height = (_CommonRender.CharHeightDp + 6) / 3;
                double width = (_CommonRender.CharWidthDp + 4) / 2;

                if (draw)
                {
                    if ((code & 0x01) != 0)
                        dc.DrawRectangle(font_color, null, new Rect(x, y, width, height));
                    if ((code & 0x02) != 0)
                        dc.DrawRectangle(font_color, null, new Rect(x + xBase, y, width, height));
                    if ((code & 0x04) != 0)
                        dc.DrawRectangle(font_color, null, new Rect(x, y + yBase, width, height));
                    if ((code & 0x08) != 0)
                        dc.DrawRectangle(font_color, null, new Rect(x + xBase, y + yBase, width, height));
                    if ((code & 0x10) != 0)
                        dc.DrawRectangle(font_color, null, new Rect(x, y + yBase * 2, width, height));
                    if ((code & 0x20) != 0)
                        dc.DrawRectangle(font_color, null, new Rect(x + xBase, y + yBase * 2, width, height));
                }
            }
            return PsevdoChar;
        }
    }
}
