using System;
using UIC;
using UIC.AppWindows;

namespace PriroRel.MainForm.LeftMenu
{
	// The left menu of a window: which page (mode) is shown, switched by the window's IUIMainApi_SwitchMode
	// and closed by IUIMainApi_Back. A mode: the place readied for the animation, the page made, then shown
	// animated; None hides the shown page animated. The platform's manager makes and places the pages.
	abstract class LeftMenuPanelManager
	{
		public AppWindow OwnerAppWindow { get; private set; }

		internal UicBaseLeftPage _MenuPanel;
		protected MyBundle _InstanceState;
		protected ELeftPanelMode _LeftPanelMode = ELeftPanelMode.None;

		public event Action<ELeftPanelMode> OnChangeMenuMode;

		protected LeftMenuPanelManager(AppWindow o)
		{
			OwnerAppWindow = o;
		}

		public ELeftPanelMode LeftPanelMode { get { return _LeftPanelMode; } }

		public EMenuMode MenuSubMode { get; private set; } = EMenuMode.NONE;

		// Unknown with a menu's sub-mode (the TV panel's MENU: the main or the channel menu) opens the menu page in it.
		public void IUIMainApi_SwitchMode(ELeftPanelMode mode, MenuPanelInitParams imps)
		{
			if (mode == ELeftPanelMode.Unknown && imps != null && imps.MenuMode != EMenuMode.NONE)
				mode = ELeftPanelMode.MainMenu;
			if (mode == ELeftPanelMode.Unknown)
				return;
			if (mode == _LeftPanelMode && _MenuPanel != null && imps != null && imps.MenuMode == MenuSubMode)
			{
				_MenuPanel.OnUpdateOfParameter(imps);
				return;
			}
			if (mode == ELeftPanelMode.None && _MenuPanel == null)
				return;

			_LeftPanelMode = mode;
			MenuSubMode = imps != null ? imps.MenuMode : EMenuMode.NONE;
			OnChangeMenuMode?.Invoke(mode);

			if (mode == ELeftPanelMode.None)
			{
				DoHideWithAnimation(imps);
				return;
			}
			bool fade = imps != null && imps.AnimationEffect == AnimationManager.EEffect.fade;
			DoAnimationBeforeShow(fade);
			CreateAndSetPanel(mode, imps);
			DoAnimationAfterShow(fade);
		}

		// BACK or a page's button closes the page.
		public void IUIMainApi_Back(EBackType type, EMenuPanelDialogButton button)
		{
			IUIMainApi_SwitchMode(ELeftPanelMode.None, null);
		}

		// The caption of the shown page, in the window's caption model.
		public void SetMenuCaption(string caption)
		{
			var model = OwnerAppWindow.LeftMenuPanelCaptionModel as LeftPanelMenuCaptionForms;
			if (model != null)
				model.SetCaption(caption);
		}

		// The side the menu slides from.
		public AnimationManager.EDirection GetAnimationDirection()
		{
			return Options.RightMenuMode ? AnimationManager.EDirection.Right : AnimationManager.EDirection.Left;
		}

		public virtual void OnDestroy()
		{
			if (_MenuPanel != null)
			{
				_MenuPanel.OnBeforeDestroy();
				_MenuPanel.OnDestroy();
				_MenuPanel = null;
			}
		}

		public abstract void UpdateMenuPanelView();

		public abstract void AfterRefreshChannelList();

		protected abstract void CreateAndSetPanel(ELeftPanelMode mode, MenuPanelInitParams imps);

		protected abstract void DoSetMenuPanel(UicBaseLeftPage panel);

		protected abstract void DoAnimationBeforeShow(bool fade);

		protected abstract void DoAnimationAfterShow(bool fade);

		protected abstract void DoHideWithAnimation(MenuPanelInitParams imps);
	}
}
