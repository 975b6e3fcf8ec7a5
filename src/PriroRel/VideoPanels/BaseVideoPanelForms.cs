/*
 * Gives the base video panel the ICreateView contract for Xamarin.Forms. The default CreateView
 * returns null, and panels deriving from it, such as the TV and radio base, override it to return
 * their layout.
 */
using PriroRel.MainForm;
using PriroRel.MyViews;
using PriroRel.PopupDialogs;
using CPC.Customization;
using CPC.Engines;
using CPC.Engines.Settings;
using JalneRia;
using UIC;
using UIC.Actions;
using UIC.AppWindows;
using UIC.MenuModels;
using UIC.PlatformDepended;
using UIC.UIElementModels;
using Xamarin.Forms;

namespace PriroRel.VideoPanels
{
	/// <summary>
	/// simple base panel contains
	/// </summary>
	class BaseVideoPanelForms:BaseVideoPanel,ICreateView
    {
		public BaseVideoPanelForms(AppWindow wnd)
			: base(wnd)
		{
		}
		public virtual View CreateView(MyBundle state) { return null; }
    }
}
