/*
 * Builds a one-row header strip for TV mode. A window-move touch area fills the grid, and a
 * horizontal group holds the volume view followed by the lock, update-indicator and
 * record-indicator buttons. Create must run first, because every member except the null-checked
 * ones uses the fields it sets. Each size change re-runs a width budget: the items take width from
 * the free space in turn, and the volume view gets whatever is left.
 */
using System;
using System.Collections.Generic;
using PriroRel.MyViews;
using PriroRel.UIElements;
using PriroRel.UIElements.TopPanel;
using UIC.AppWindows;
using UIC.PlatformDepended;
using UIC.UIElementModels.TopButtons;
using Xamarin.Forms;

namespace PriroRel.FtvAppWindows.AppHeaderTopMenu {
	class AppHeaderTvModeButtons {
		AppWindow OwnerAppWindow;
		Grid _MainLayout;
		TopPanelVolumeView _TopPanelVolumeView;
		UIC.UIElementModels.TopButtons.TopButtonLock _TopButtonLock;
		UIC.UIElementModels.TopButtons.TopButtonUpdateInd _TopButtonUpdateInd;
		UIC.UIElementModels.TopButtons.TopButtonRecordInd _TopButtonRecordInd;

		public View RootView {
			get {
				return _MainLayout;
			}
		}

		public void Create(AppWindow wnd) {
			OwnerAppWindow = wnd;
			_MainLayout = new Grid();
			_MainLayout.ColumnSpacing = UIC.Dimentions.ToolBarButtonDiv;
			_MainLayout.ColumnDefinitions.Clear();
			_MainLayout.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Star });
			// This sits alone in cell 0,0 under the single star column, so the move area spans the
			// whole strip.
			FrameworkConverter.GridAdd(_MainLayout, new PriroRel.MyViews.NativeTouchReceiverAppHeaderMoveWnd(OwnerAppWindow), 0, 0);
			var grp = new PriroRel.UIElements.MyGridGroupHor(_MainLayout);
			var prms = new UIC.UIElementModels.TopButtons.TopButtonsParams(null, false, OwnerAppWindow);
			_TopPanelVolumeView = new TopPanelVolumeView(OwnerAppWindow);
			grp.AddChild(_TopPanelVolumeView.Root);
			_TopButtonLock = new UIC.UIElementModels.TopButtons.TopButtonLock(grp, prms);
			_TopButtonUpdateInd = new TopButtonUpdateInd(grp, prms, 100);
			_TopButtonRecordInd = new TopButtonRecordInd(grp, prms, 100);

			// The volume view starts hidden, which overwrites the initial true value of
			// _IsVolumeVisible.
			SetVolumeVisible(false);
			_MainLayout.SizeChanged += _MainLayout_SizeChanged;
		}
		void _MainLayout_SizeChanged(object sender, EventArgs e) {
			UpdateVisibleOfButtons();
		}
		public void AfterCreate() {
			if (_TopPanelVolumeView != null) {
				_TopPanelVolumeView.AfterCreate();
			}
		}
		public void OnUpdateFontSize() {
			_TopButtonLock.SetSizeAndMargin();
			_TopButtonUpdateInd.SetSizeAndMargin();
			_TopButtonRecordInd.SetSizeAndMargin();
		}
		public void OnDestroy() {
			if (_TopPanelVolumeView != null) {
				_TopPanelVolumeView.OnDestroy();
			}
		}
		public bool IsVisible {
			get {
				return _MainLayout != null && _MainLayout.IsVisible;
			}
		}

		/// <summary>
		/// This fixed order decides who gets width first in UpdateVisibleOfButtons, and it differs
		/// from the order Create adds the items in.
		/// </summary>
		List<ITopPanelItem> GetAllItems() {
			return new List<ITopPanelItem>() { _TopPanelVolumeView, _TopButtonRecordInd, _TopButtonLock, _TopButtonUpdateInd };
		}

		public void SetVolumeVisible(bool visible) {
			_IsVolumeVisible = visible;
			this._TopPanelVolumeView.bEnabledVisible = visible;
			this._TopPanelVolumeView.Root.IsVisible = visible;
		}
		void UpdateVisibleOfButtons() {
			lock (this) {
				// Width is not positive before the first layout pass, so nothing is handed out
				// until a real size arrives.
				if (_MainLayout.Width <= 0) {
					return;
				}
				double spacing = _MainLayout.ColumnSpacing;
				double freeWidth = _MainLayout.Width - _MainLayout.Padding.HorizontalThickness;
				List<ITopPanelItem> items = GetAllItems();
				_MainLayout.BatchBegin();
				foreach (ITopPanelItem item in items) {
					// Each item may lower freeWidth through the ref argument, and when it returns
					// true one column gap is charged too. With width 500, padding 10 on each side
					// and spacing 8, freeWidth starts at 480, and two items returning true cost 16
					// in gaps on top of their own widths.
					if (item != null && item.ITopPanelItem_UpdateWidthPull(ref freeWidth)) {
						freeWidth -= spacing;
					}
				}
				if (_TopPanelVolumeView != null) {
					_TopPanelVolumeView.ApplyWidth(freeWidth);
				}
				_MainLayout.BatchCommit();
			}
		}
		public bool IsVolumeVisible {
			get {
				return _IsVolumeVisible;
			}
		}
		bool _IsVolumeVisible = true;
	}
}
