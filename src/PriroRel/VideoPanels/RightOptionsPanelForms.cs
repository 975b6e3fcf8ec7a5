using PriroRel.MainForm.LeftMenu;
using PriroRel.UIElements;
using UIC.AppWindows;
using Xamarin.Forms;

namespace PriroRel.VideoPanels
{
	// A left menu page shown in the video area (the options panel on the right, the menu for phones).
	class RightOptionsPanelForms : BaseVideoPanelForms
	{
		readonly LeftPageForms _Page;
		readonly Grid _Root = new DefaultFrameworkGrid(nameof(RightOptionsPanelForms));

		public RightOptionsPanelForms(AppWindow wnd, ELeftPanelMode mode, MenuPanelInitParams imps) : base(wnd)
		{
			_Page = new LeftPageForms(imps, mode, wnd, true);
		}

		public override View CreateView(MyBundle state)
		{
			var group = new MyGridGroupVert(_Root);
			View v = _Page.CreateView(state, group);
			if (v != null)
			{
				group.AddStarChild(v, false);
				_Page.AfterAddView();
			}
			return _Root;
		}

		public override void OnBeforeDestroyView()
		{
			_Page.OnBeforeDestroy();
		}

		public override void OnAfterDestroyView()
		{
			_Page.OnDestroy();
		}
	}

	// The smallest view of the app while the OS shows it as picture-in-picture (Android): the video alone.
	class SmallestInfoForAndroidPiPForms : BaseVideoPanelForms
	{
		public SmallestInfoForAndroidPiPForms(AppWindow wnd) : base(wnd)
		{
		}

		public override View CreateView(MyBundle state)
		{
			return new DefaultFrameworkGrid(nameof(SmallestInfoForAndroidPiPForms)) { InputTransparent = true };
		}
	}

	// The area a wide window adds beside the video (where the display state allows it): left free for the video.
	class ExtWidthAdditionPanel : BaseVideoPanelForms
	{
		public ExtWidthAdditionPanel(AppWindow wnd) : base(wnd)
		{
		}

		public override View CreateView(MyBundle state)
		{
			return new DefaultFrameworkGrid(nameof(ExtWidthAdditionPanel)) { InputTransparent = true };
		}
	}
}
