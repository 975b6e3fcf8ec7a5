/*
 * Chooses which panels of the main window draw the gradient background, based on the video panel
 * mode and on whether TV playback is running. OnChangeMode works out the needed EUseBackground
 * value and repaints only when it differs from the stored one. ApplyTheme repaints the stored
 * value with force set. Both routes end in the SetBackground overload that sets background types
 * on the panels-layout manager and on its left, OSD and left-menu-and-OSD children.
 */
using UIC.AppWindows;
using UIC.MultiChannel;

namespace PriroRel.Code
{
	public class FtvBackgroudManager:JalneRia.WFBackgroudManager
	{
		FtvAppWindows.AppWindowForms OwnerAppWindow;

		public static  bool IsEpgGridTVComplexBackground
		{
			get
			{
				// True only for the Garrivan platform, where the EPG grid keeps a left-only
				// background.
				return CPC.Customization.GlobalCPC.CpcPlatform== CPC.Customization.ECpcPlatform.Garrivan;
			}
		}

		internal FtvBackgroudManager(FtvAppWindows.AppWindowForms w) { OwnerAppWindow = w; }

		internal void OnChangeMode(EVideoPanelMode v)
		{
			// FullWithMenu always uses Left; other modes use LeftAndRight during TV playback and
			// Left otherwise.
			EUseBackground needMode = EUseBackground.Left;
            if (v != EVideoPanelMode.FullWithMenu)
            {
                needMode = ProgTVMultiChannelManager._m.IsTvPlayback ? EUseBackground.LeftAndRight : EUseBackground.Left;
            }
			// Example: on Garrivan in EpgGrid mode during TV playback, the LeftAndRight from the
			// step above is replaced by Left.
			if (IsEpgGridTVComplexBackground && v == EVideoPanelMode.EpgGrid) needMode = EUseBackground.Left;
			if (needMode != _UseBackground)
			{
				_UseBackground = needMode;
				// Passes force as false, whereas ApplyTheme passes true.
				SetBackground(OwnerAppWindow.FtvPanelsLayout,needMode,false);
			}

		}

		public override void ApplyTheme(bool blackOrGray)
		{
			// Reapplies the stored mode with force on.
			SetBackground(this._UseBackground,true);
		}


		void SetBackground(EUseBackground mode,bool force)
		{
			try
			{
				if (OwnerAppWindow != null)
				{
					// Any exception below, including one from plm being null after the as-cast, is
					// swallowed by the catch.
					MainForm.PanelsLayoutManagerForms plm = OwnerAppWindow.PanelsLayout as PriroRel.MainForm.PanelsLayoutManagerForms;
					SetBackground(plm,mode,force);
				}
			}
			catch { }
		}
		void SetBackground(MainForm.PanelsLayoutManagerForms plm, EUseBackground mode,bool force)
		{
			switch(mode)
			{
				// Unknow leaves every panel background as it is.
				case EUseBackground.Unknow: break;
				case EUseBackground.Root:
					plm.SetBackgroundType(MyViews.NativeGradientBackground.EBackgroundType.Main2,force);
					plm.SetMainVideoPanelColor(JalneRia.MyColors.Transparent);
					plm._LeftPanel.SetBackgroundType(MyViews.NativeGradientBackground.EBackgroundType.None,force);
					plm._OsdParentPanel.SetBackgroundType(MyViews.NativeGradientBackground.EBackgroundType.None,force);
					plm._LeftMenuAndOsdLayoutManager.SetBackgroundType(MyViews.NativeGradientBackground.EBackgroundType.None,force);
					break;
				case EUseBackground.Left:
					plm.SetBackgroundType(MyViews.NativeGradientBackground.EBackgroundType.None,force);
					// The main video panel is black unless the UI background is transparent, in
					// which case it gets the near-transparent colour.
					plm.SetMainVideoPanelColor(CPC.Customization.GlobalUI.bTransparentUiBackground ? JalneRia.MyColors.NearTransparentIfNeed : JalneRia.MyColors.Black);
					plm._LeftPanel.SetBackgroundType(MyViews.NativeGradientBackground.EBackgroundType.LeftPanelOnlyLeft,force);
					plm._OsdParentPanel.SetBackgroundType(MyViews.NativeGradientBackground.EBackgroundType.None,force);
					plm._LeftMenuAndOsdLayoutManager.SetBackgroundType(MyViews.NativeGradientBackground.EBackgroundType.None,force);
					break;
				case EUseBackground.LeftAndRight:
					plm.SetMainVideoPanelColor(CPC.Customization.GlobalUI.bTransparentUiBackground ? JalneRia.MyColors.Transparent : JalneRia.MyColors.Black);
					plm._LeftPanel.SetBackgroundType(MyViews.NativeGradientBackground.EBackgroundType.None,force);
					plm._OsdParentPanel.SetBackgroundType(MyViews.NativeGradientBackground.EBackgroundType.None,force);
					// During playback the left background moves to the combined left-menu-and-OSD
					// panel; without playback the root draws Main2 and that panel uses
					// FullScreenAsLeft.
					if (ProgTVMultiChannelManager._m.IsTvPlayback)
					{
                        plm.SetBackgroundType(MyViews.NativeGradientBackground.EBackgroundType.None,force);
                        plm._LeftMenuAndOsdLayoutManager.SetBackgroundType(MyViews.NativeGradientBackground.EBackgroundType.LeftPanelOnlyLeft,force);
                        
                    }
					else
                    {                        
                        plm.SetBackgroundType(MyViews.NativeGradientBackground.EBackgroundType.Main2,force);
                        plm._LeftMenuAndOsdLayoutManager.SetBackgroundType(MyViews.NativeGradientBackground.EBackgroundType.FullScreenAsLeft,force);
                    }
					break;
			}
		}   

	}
}
