/*
 * Builds a tooltip that shows a phone-style digit keypad. A 4x3 grid of fixed-size cells holds the
 * digits 0 to 9, each with the letters from RcNumberTextBoxHelper.g_DigitKeyLetters, and a
 * localized hint line sits below the grid. Everything is wrapped in a frame aligned to the side
 * the menu uses. Create builds and returns the frame, and PopLastView hands it over once and
 * clears the reference.
 */
using CPC;
using static FrameworkConverter;
using PriroRel.FtvAppWindows;
using PriroRel.MyViews;
using JalneRia;
using System;
using UIC;
using UIC.Actions;
using UIC.AppWindows;
using UIC.UIElementModels;
using Xamarin.Forms;

namespace PriroRel.MainForm
{
  class RcNumberToolTipPanel
  {

    FrameBorder _MainFrame = new FrameBorder();
    GradientStackLayout2 _MainParent = new GradientStackLayout2(false, false);
    public ViewContainer Container;

    public Xamarin.Forms.View Create()
    {
      _MainFrame.BackgroundColor = MyColors.Transparent;
      _MainFrame.HorizontalOptions = Options.RightMenuMode ? LayoutOptions.End : LayoutOptions.Start;
      _MainFrame.Margin = 0;

      _MainParent.HorizontalOptions = LayoutOptions.Fill;
      _MainParent.SetBackgroundType(NativeGradientBackground.EBackgroundType.OSD, false);
      _MainParent.Padding = Dimentions.ButtonsDiv;

      Grid _MainPanel = new Grid();

      for (int i = 0; i < 4; i++)
      {
        var row = new RowDefinition();
        row.Height = new GridLength(Dimentions.Font_ExtraLarge, GridUnitType.Absolute);
        _MainPanel.RowDefinitions.Add(row);
      }

      {
        for (int i = 0; i < 3; i++)
        {
          ColumnDefinition column = new ColumnDefinition();
          column.Width = new GridLength(Dimentions.TextBoxShortWidth, GridUnitType.Absolute);
          _MainPanel.ColumnDefinitions.Add(column);
        }
      }

      // The cell is column i % 3 and row i / 3, so digits 0 to 8 fill rows 0 to 2. Digit 9 lands
      // at row 3, column 0 and is shifted to column 1, centering it under the grid.
      for (Int32 i = 0; i < 10; i++)
      {
        Int32 c = i % 3;
        Int32 r = i / 3;
        if (r == 3)
        {
          c++;
        }

        FrameBorder bor = new FrameBorder();
        bor.Padding = 0;
        bor.Margin = new Thickness(0);

        bor.BackgroundColor = MyColors.Transparent;
        bor.HorizontalOptions = LayoutOptions.FillAndExpand;

        // The button color set here replaces the transparent background assigned just above.
        bor.SetCornerRadius(3);
        bor.BackgroundColor = MyColors.ButtonBackColor;


        StackLayout keyLayout = new StackLayout();
        keyLayout.Margin = Dimentions.ButtonsDiv / 2;
        keyLayout.Padding = Dimentions.LeftRightBorder;
        keyLayout.Orientation = StackOrientation.Vertical;
        keyLayout.HorizontalOptions = LayoutOptions.Center;

        var l = new CaptionLabel() { Text = i.ToString() };
        keyLayout.Children.Add(l);

        var d = new DescriptionLabel();
        d.TextColor = MyColors.MainColor;
        d.VerticalOptions = LayoutOptions.End;
        string txt = RcNumberTextBoxHelper.g_DigitKeyLetters[(MyKeycode)(MyKeycode.VK_NUM_0 + i)];
        // Only digit 9 is in row 3. Its letter string loses its first character and has spaces
        // replaced with underscores.
        if (r == 3)
        {
          txt = txt.Substring(1).Replace(' ', '_');
        }
        d.Text = txt;
        keyLayout.Children.Add(d);

        bor.Content = keyLayout;

        GridAdd(_MainPanel, bor, c, r);
      }


      _MainParent.Add(_MainPanel);

      var d2 = new DescriptionLabel();
      d2.Text = Loc.g.GetString("Long 0 for switch");
      _MainParent.Add(d2);

      _MainFrame.Content = _MainParent.Root2;

      return _MainFrame;
    }


    /// <summary>
    /// After this call _MainFrame is null, so a later Create would fail with a
    /// NullReferenceException.
    /// </summary>
    public View PopLastView()
    {
      var v = _MainFrame;
      _MainFrame = null;
      return v;
    }

  }
}
