/*
 * Attaches context menus to views on the guide, video, channel list and VOD screens. Each Set
 * method passes a handler to Menus.InitContextMenu. When the handler runs, it builds a fresh
 * UicMenuItemList for the current state and hands it to Menus.ConvertAndSetContextMenu together
 * with the view, a node and a graph ID. Owners of channel list and VOD views supply their current
 * item through the two nested interfaces. GetImageIDForMenuItem maps a menu item to an image ID.
 */
using System;

using BaseEngine;
using BaseTypes;
using ChList;
using VOD;

using Xamarin.Forms;

using UIC.AppWindows;
using UIC.MenuModels;
using UIC.MenuModels.PopupContextMenus;
using UIC.PlatformDepended;
using static UIC.PlatformDepended.API;


namespace PriroRel.Code
{
	class FtvPopupMenus
	{
		public static bool IsPossible = true;
		public static void SetGuideContextMenu(object v, bool isGrid, Node currentNode, AppWindow wnd)
		{
			// The items are built inside the handler, so they reflect the state when it fires, not
			// when it was attached.
			Menus.InitContextMenu(v,(object sender, System.EventArgs args) =>
						  {
							  int refreshIntervalInSeconds;
							  // Grid views get the colourful EPG context menu and list views get
							  // the TV schedule one.
							  UicMenuItemList items = UIC.LeftMenuPages.MenuPage.GenMenuItems.CreateMenus3(wnd, isGrid ? EMenuMode.ContextMenuImportantForEpgFullColorful : EMenuMode.ContextMenuSelectInTvSchedule, new MenuPanelInitParams(), out refreshIntervalInSeconds,true);
							  Menus.ConvertAndSetContextMenu(items, v, currentNode, GraphID.Current());
						  });
		}

		public static void ResetVideoContextMenu(object v)
		{
			// A null handler clears the context menu on the view.
			Menus.InitContextMenu(v, null);

		}

		public static void SetVideoContextMenu(object v, GraphID graphID, AppWindow wnd)
		{            
			// On Garrivan the menu is attached only in the Full or AI_Mode video panel modes;
			// other platforms always get it.
			if (CPC.Customization.GlobalCPC.CpcPlatform!= CPC.Customization.ECpcPlatform.Garrivan || wnd.VideoPanelManager.VideoPanelMode == EVideoPanelMode.Full || wnd.VideoPanelManager.VideoPanelMode ==EVideoPanelMode.AI_Mode)
			{
				Menus.InitContextMenu(v, (object sender, System.EventArgs args) =>
								  {
									  if (wnd.LeftMenuPanelManager.LeftPanelMode != ELeftPanelMode.Vod)
									  {
										  // The platform and mode check is repeated when the
										  // handler fires, so a mode change after attaching is
										  // honoured; in VOD left-panel mode nothing is built.
										  if (CPC.Customization.GlobalCPC.CpcPlatform != CPC.Customization.ECpcPlatform.Garrivan || wnd.VideoPanelManager.VideoPanelMode == EVideoPanelMode.Full || wnd.VideoPanelManager.VideoPanelMode == EVideoPanelMode.AI_Mode)
										  {											  
											  Graph g = CPC.Engines.Main.GetCurrentGraph();
											  // A graph that is not current and differs from the
											  // engine's current graph counts as
											  // picture-in-picture and gets the PiP menu; if g is
											  // null, isPip is false.
											  bool isPip = !graphID.IsCurrent && g != null && !g.ID.Equals(graphID);


											  MenuPanelInitParams initParams = new MenuPanelInitParams();
											  initParams.GraphID = graphID;
											  UicMenuItemList items = isPip ? ProgDvbVideoContextMenu.CreatePip(wnd, graphID) : ProgDvbVideoContextMenu.CreateMain(wnd, graphID);
											  Menus.ConvertAndSetContextMenu(items, v, wnd.UIChListState.CurrentNode, graphID);
										  }
									  }
								  }                                            
								  );
			}            
		}


		public static void SetChannelListContextMenu(object v, IChannelListContextMenuOwner owner, AppWindow wnd)
		{
			Menus.InitContextMenu(v, (object sender, System.EventArgs args) =>
							  {
								  Node node = owner.IChannelListContextMenuOwner_GetCurrentNode();
                                  
                                  UicMenuItemList items = new ChannelContextMenu(false).Create(wnd, node);

								  Menus.ConvertAndSetContextMenu(items, v, node, GraphID.Current());

                              });
		}



		public static string GetImageIDForMenuItem(UicMenuItem sr)
		{
			// Checkable items always show a check-box image that follows Checked, ahead of any
			// logo.
			if (sr.IsCheckable)
			{
				if (sr.Checked == false) return "view_check_unchecked_enabled";
				else return "view_check_checked_enabled";
			}
			switch(sr.MenuLogos)
			{
				case UicMenuItem.EMenuLogos.record: return "toolbar_record";
				case UicMenuItem.EMenuLogos.remind:return "radio_button";
				case UicMenuItem.EMenuLogos.chanalLogoTv:return "list_tv";
				case UicMenuItem.EMenuLogos.chanalLogoRadio: return "list_radio"; 
				// Logos without a mapping give null.
				default: return null;
			}
		}

		public static void SetVodContextMenu(object v, IVodContextMenuOwner VodContextMenuOwner, AppWindow wnd)
		{
			Menus.InitContextMenu(v, (object sender, System.EventArgs args) =>
							  {
								  VodNode item = VodContextMenuOwner.IVodContextMenuOwner_GetCurrentItem();                                  
								  var items = VodMenu.Create(wnd,true,item);
								  // VOD menus pass no channel node.
								  Menus.ConvertAndSetContextMenu(items, v, null, GraphID.Current());
							  });
		}

		public static void SetVodItemContextMenu(object v, IVodContextMenuOwner VodContextMenuOwner, AppWindow wnd)
		{
			Menus.InitContextMenu(v, (object sender, System.EventArgs args) =>
							  {
								  VodNode item = VodContextMenuOwner.IVodContextMenuOwner_GetCurrentItem();
								  UicMenuItemList items = VodMenu.Create(wnd,true, item);

								  Menus.ConvertAndSetContextMenu(items, v, null, GraphID.Current());
							  });
		}

		public interface IChannelListContextMenuOwner
		{
			Node IChannelListContextMenuOwner_GetCurrentNode();
		}

		public interface IVodContextMenuOwner
		{
			VodNode IVodContextMenuOwner_GetCurrentItem();
		}
	}
}
