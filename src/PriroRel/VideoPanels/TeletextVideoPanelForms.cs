/*
 * Hosts the teletext renderer in a grid and serves as the render surface that the teletext base
 * class draws through. CreateView builds the renderer and, when available, the window header
 * buttons. The interface methods then hand out the renderer's base render object and request
 * repaints.
 */
using System;
using PriroRel.MyViews;
using PriroRel.FtvAppWindows.FtvTopMainMenu;
using UIC;
using UIC.AppWindows;
using UIC.Helpers;
using UIC.Teletext;
using UIC.UIElementModels;
using Xamarin.Forms;
namespace PriroRel.VideoPanels
{
	/// <summary>
	/// renders Teletext
	/// </summary>
	class TeletextVideoPanelForms:TeletextVideoPanel,ICreateView, 
    ITeletextRenderView // teletext rendering surface
	{
        /// <summary>
        /// Holds the renderer in row 0 and, if created, the header buttons in row 1.
        /// </summary>
        NativeGrid _MainLayout = new NativeGrid(false);
		PriroRel.MyViews.TeletextView _Renderer;
		WindowHeaderButtons _WindowHeaderButtons;
		public TeletextVideoPanelForms(AppWindow wnd)
			: base(wnd)
		{
		}
		/// <summary>
		/// Returns itself, so the base class's render and invalidate requests come back to the
		/// interface methods below.
		/// </summary>
		protected override ITeletextRenderView GetTeletextRenderView()
		{
			return this;
		}
		public View CreateView(MyBundle state)
		{
			_WindowHeaderButtons = new WindowHeaderButtons(true,false,OwnerAppWindow);
			_MainLayout.VerticalOptions = LayoutOptions.FillAndExpand;
			_MainLayout.HorizontalOptions = LayoutOptions.FillAndExpand;
			// Page selection by touch is forwarded to the base SelectPageByTouch.
			_Renderer = new PriroRel.MyViews.TeletextView(_API, base.SelectPageByTouch);
			_Renderer.VerticalOptions = LayoutOptions.FillAndExpand;
			_Renderer.HorizontalOptions = LayoutOptions.FillAndExpand;
			_Renderer.Margin = new Thickness(0, Dimentions.LeftRightBorder, Dimentions.LeftRightBorder, Dimentions.LeftRightBorder);
			FrameworkConverter.GridAdd(_MainLayout, _Renderer, 0, 0);
			// The header buttons object may have no view, in which case only the renderer is
			// shown.
			if (_WindowHeaderButtons._WindowHeaderButtons != null)
			{
				_WindowHeaderButtons._WindowHeaderButtons.VerticalOptions = LayoutOptions.Start;
				FrameworkConverter.GridAdd(_MainLayout, _WindowHeaderButtons._WindowHeaderButtons, 0,1);
			}
			return _MainLayout;
		}
        private void Render_SizeChanged(object sender, EventArgs e)
        {
            _Renderer.MyInvalidate();
		}
        /// <summary>
        /// Releases the header buttons before the base teardown; this is skipped if CreateView
        /// never ran.
        /// </summary>
        public override void OnBeforeDestroyView()
        {
            if(_WindowHeaderButtons!=null)
                _WindowHeaderButtons.OnDestroy();
            base.OnBeforeDestroyView();
        }
		#region ITeletextRenderView Member
		/// <summary>
		/// Valid only after CreateView, since _Renderer is created there.
		/// </summary>
		public UIC.Teletext.TeletextRenderBase ITeletextRenderView_GetRenderer()
		{
			return _Renderer.GetBaseRender();
		}
		public void ITeletextRenderView_Invalidate()
		{
			_Renderer.MyInvalidate();
		}
        public bool IsFirstRendered()
        {
            return _Renderer.IsFirstRendered();
        }
		#endregion
	}
}
