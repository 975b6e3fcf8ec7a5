/*
 * Builds three small horizontal rows for a scanner screen: a caption with a one-line value, a
 * signal-level row, and a two-mark step display. Each constructor lays out its row and adds it to
 * the given group at once, so rows appear in construction order. After that the rows are driven
 * only through their setters.
 */
using System;
using PriroRel.MyViews;
using UIC.UIElementModels;
using UIC;
using UIC.Actions;
using UIC.Actions.Items;
using CPC;
using CPC.Customization;

namespace PriroRel.UIElements.Scaner
{
    /// <summary>
    /// Right-aligned row with a fixed caption and a single-line value label; the value keeps at
    /// least the short text-box width even when empty.
    /// </summary>
    internal class ScanerRightLabelView : IScanerRightLabelView
	{
		Xamarin.Forms.StackLayout _MainView = new Xamarin.Forms.StackLayout();
		DescriptionLabel _ValueView = new DescriptionLabel(); 
		public ScanerRightLabelView( IGroup place, ScanerRightLabelModel model, String caption )
		{
			_MainView.Orientation = Xamarin.Forms.StackOrientation.Horizontal;
			_MainView.HorizontalOptions = Xamarin.Forms.LayoutOptions.End;
			_MainView.Spacing = Dimentions.ButtonsDiv;
			DescriptionLabel _InfoCaption = new DescriptionLabel() { Text = caption }; 	
			_MainView.Children.Add(_InfoCaption);
			_ValueView.MaxLines = 1;
			_ValueView.MinimumWidthRequest = Dimentions.TextBoxShortWidth;
			_MainView.Children.Add(_ValueView);
			place.AddChild(_MainView);
		}
		public void SetValueText(String s) => _ValueView.Text = s;
		public void SetVisible(Boolean v) => _MainView.IsVisible = v;
	}
	// --------------------------------------------------------------
	internal class ScanerSignalLevelView : IScanerSignalLevelView
	{
		Xamarin.Forms.StackLayout _MainView = new Xamarin.Forms.StackLayout();
		DescriptionLabel _ValueView = new DescriptionLabel(); 
		SimpleSignalIndicator _Indicator = new SimpleSignalIndicator();
		/// <summary>
		/// Row of a letter caption, an indicator that takes the spare width, and a right-aligned
		/// number of fixed width.
		/// </summary>
		public ScanerSignalLevelView( IGroup place, ScanerSignalLevelModel model, String Letter )
		{
			_MainView.Orientation = Xamarin.Forms.StackOrientation.Horizontal;
			_MainView.Padding = new Xamarin.Forms.Thickness(Dimentions.LeftRightBorder, 0, Dimentions.LeftRightBorder, 0);
			_MainView.Spacing = Dimentions.ButtonsDiv;
			DescriptionLabel _InfoCaption = new DescriptionLabel() { Text = Letter }; 	
			_InfoCaption.WidthRequest = Dimentions.TextBoxHalf2NumberWidth;
			_MainView.Children.Add(_InfoCaption);
			_Indicator.HorizontalOptions = Xamarin.Forms.LayoutOptions.FillAndExpand;
			_MainView.Children.Add(_Indicator);
			_ValueView.WidthRequest = Dimentions.TextBoxUpTo100NumberWidth;
			_ValueView.HorizontalTextAlignment = Xamarin.Forms.TextAlignment.End;
			_MainView.Children.Add(_ValueView);
			place.AddChild(_MainView);
		}
		public void SetValueText(String s) => _ValueView.Text = s;
		public void SetVisible(Boolean v) => _MainView.IsVisible = v;
		/// <summary>
		/// Updates number, bar and visibility in one call; the same integer is shown as text and
		/// fed to the indicator's Value100.
		/// </summary>
		public void SetValue(int value, Int32 lockedOrMinus, Boolean visble)
		{
			_ValueView.Text = value.ToString();
			_Indicator.Value100 = value;
			_Indicator.LockedOrMinus = lockedOrMinus;
			_MainView.IsVisible = visble;
		}
	}
	// --------------------------------------------------------------
	internal class ScanerStateView : IScanerStateView
	{
		Xamarin.Forms.StackLayout _MainView = new Xamarin.Forms.StackLayout();
		DescriptionLabel _Mark1 = new DescriptionLabel(); 
		DescriptionLabel _Mark2 = new DescriptionLabel(); 
		/// <summary>
		/// Two square marks, right-aligned, that show scan progress by colour.
		/// </summary>
		public ScanerStateView( IGroup place, ScanerStateModel model, int stepsCount)
		{
			_MainView.Orientation = Xamarin.Forms.StackOrientation.Horizontal;
			// The right padding adds the signal row's spacing plus its value-label width, so the
			// marks end where a signal row's indicator ends.
			_MainView.Padding = new Xamarin.Forms.Thickness( Dimentions.LeftRightBorder, 0, Dimentions.LeftRightBorder + Dimentions.ButtonsDiv + Dimentions.TextBoxUpTo100NumberWidth, 0 );				
			_MainView.Spacing = Dimentions.ButtonsDiv;
			_MainView.HorizontalOptions = new Xamarin.Forms.LayoutOptions(Xamarin.Forms.LayoutAlignment.End, true);
			SetupAndAddMark(_Mark1);
			SetupAndAddMark(_Mark2);
			place.AddChild(_MainView);
		}
		private void SetupAndAddMark( DescriptionLabel m )
		{
			// Marks are squares as tall as the signal indicator.
			m.HeightRequest = m.WidthRequest = SimpleSignalIndicator.FixedHeight;
			_MainView.Children.Add(m);
		}
		public void SetValue(int step) 
		{
			// Step 0 or below leaves both marks in ScannerMark2, step 1 colours only the first
			// with SecondColor, and step 2 or more colours both.
			_Mark1.BackgroundColor = step > 0 ? JalneRia.MyColors.SecondColor : JalneRia.MyColors.ScannerMark2;
			_Mark2.BackgroundColor = step > 1 ? JalneRia.MyColors.SecondColor : JalneRia.MyColors.ScannerMark2;
		}
	}
}
