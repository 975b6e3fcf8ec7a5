using Jalrotec.MyXamarinForms;
using PriroRel.MainForm;
using PriroRel.MyViews;
using PriroRel.Utils;
using PriroRel.PopupDialogs;
using CPC.Customization;
using CPC.Engines;
using CPC.Engines.Settings;
using CPC.PlatformDepended;
using Enough.Collections;
using JalneRia;
using UIC;
using UIC.Actions;
using UIC.AppWindows;
using UIC.AppWindows.Main;
using UIC.AppWindows.Preview;
using UIC.MenuModels;
using UIC.Options;
using UIC.PlatformDepended;
using UIC.PlatformDepended.API;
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
