/*
 * Applies skins across a view tree and sets the app background colour. ApplySkinsToView updates a
 * view that implements ISkinUpdate, then recurses through every child of a Layout, so parents
 * update before their children.
 */
using Xamarin.Forms;
using PriroRel.MyViews;

namespace PriroRel.Code
{
	class SkinManagerForms: JalneRia.WFSkinManager
	{
		public static SkinManagerForms _m= new SkinManagerForms();

		public void ApplySkinsToView(Xamarin.Forms.View v)
		{            
			ISkinUpdate su = v as ISkinUpdate;
			if (su != null) su.ISkinUpdate_Update();
			Layout l = v as Layout;
			if (l != null)
			{
				foreach (View w in l.Children) ApplySkinsToView(w);
			}
		}

        public override void UpdateAppBackgroudColor()
        {
            // A transparent UI background makes the app background transparent and leaves the main
            // page colour untouched.
            if (CPC.Customization.GlobalUI.bTransparentUiBackground) JalneRia.MyColors.AppBackgroundColor = JalneRia.MyColors.Transparent;
            else
            {
                try
                {
                     // Uses the second colour of the gradient set built with 255 and copies it to
                     // the main page if there is one; errors are swallowed.
                     JalneRia.MyColors.AppBackgroundColor = JalneRia.WFBackgroudManager.CreateGradientBackgroundColor(255)[1]; 
                     if (Xamarin.Forms.Application.Current != null)
                     {
                         Xamarin.Forms.Page page = Xamarin.Forms.Application.Current.MainPage;
                         if (page!=null) page.BackgroundColor = JalneRia.MyColors.AppBackgroundColor;
                     }
                }
                catch { }                
            }            
        }
    }
}
