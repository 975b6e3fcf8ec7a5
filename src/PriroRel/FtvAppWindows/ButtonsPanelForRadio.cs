/*
 * Horizontal strip whose centred inner stack receives indicator buttons from an IndicatorsManager.
 * The manager is created lazily on a size change once the window's OSD offers an info panel. Every
 * later size change passes the new root width on to it.
 */
using PriroRel.MyViews;
using PriroRel.MyViews.Helpers;
using PriroRel.OSD;
using PriroRel.OSD.ChannelInfo;
using PriroRel.UIElements;
using JalneRia;
using System;
using UIC.AppWindows;
using UIC.OSD.ChannelInfo;
using Xamarin.Forms;

namespace PriroRel.FtvAppWindows
{
	/// <summary>
	///  Только для радио.
	/// </summary>
	public class ButtonsPanelForRadio
	{
		public StackLayout ButtonsLayout = new StackLayout();
		public StackLayout RootLayout = new StackLayout();
		IndicatorsManager _IndicatorsManager = null;

		/// <summary>
		/// This is the button size plus one border above and one below, matching the vertical
		/// padding given to RootLayout.
		/// </summary>
		public static double PANEL_HEIGHT {
			get {
				return UIC.Dimentions.ToolBarButtonSize + UIC.Dimentions.LeftRightBorder * 2;
			}
		}
		const bool bSmallButtons = false;
		AppWindow OwnerAppWindow;
		bool _IsPlayback;

		public ButtonsPanelForRadio(
				AppWindow ownerWindow, bool isPlayback
			) {
			OwnerAppWindow = ownerWindow;
			_IsPlayback = isPlayback;
			RootLayout.Orientation = StackOrientation.Horizontal;
			RootLayout.HeightRequest = PANEL_HEIGHT;
			ButtonsLayout.HorizontalOptions = LayoutOptions.CenterAndExpand;
			ButtonsLayout.Orientation = StackOrientation.Horizontal;
			ButtonsLayout.Spacing = UIC.Dimentions.ToolBarButtonDiv;
			RootLayout.VerticalOptions = LayoutOptions.FillAndExpand;
			RootLayout.HorizontalOptions = LayoutOptions.FillAndExpand;
			RootLayout.BackgroundColor = MyColors.DebugTransparent20;
			RootLayout.Padding = new Thickness(0, UIC.Dimentions.LeftRightBorder, 0, UIC.Dimentions.LeftRightBorder);
			RootLayout.Children.Add(ButtonsLayout);
			RootLayout.SizeChanged += RootLayout_SizeChanged;
		}

		void RootLayout_SizeChanged(object sender, EventArgs e) {
			if (_IndicatorsManager == null) {
				OSDChannelInfo findInfoPanel = (OwnerAppWindow.OSD as OSDManagerForms).InfoButtonPanelOrNull;
				if (findInfoPanel != null) {
					// Creation is posted to the UI thread, so several size changes can queue posts
					// before one runs. The null check inside keeps only the first.
					CPC.PlatformDepended.Sync.UIRunAsync(() => {
						if (_IndicatorsManager != null)
							return;
						_IndicatorsManager = new IndicatorsManager(
							ButtonsLayout, null, findInfoPanel.ChannelInfoModel, OwnerAppWindow, false, false,
								UICIndicatorsManager.IsNeedSplitMode(OwnerAppWindow) ?
								(_IsPlayback ? UICIndicatorsManager.EButtons.PlaybackPause : UICIndicatorsManager.EButtons.TVUnzap) : 
								UICIndicatorsManager.EButtons.Default
							);
						_IndicatorsManager.OnResize(RootLayout.Width, false);
					});
				}
			}
			if (_IndicatorsManager != null) {
				_IndicatorsManager.OnResize(RootLayout.Width, false);
			}
		}
	}
}
