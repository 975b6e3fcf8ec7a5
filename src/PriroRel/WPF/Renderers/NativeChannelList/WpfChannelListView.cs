/*
 * A WPF ListView for a NativeChannelListView that takes its item template and style from
 * application resources and uses single selection. Releasing the left mouse button plays the
 * selected item when it is a channel item, through Main.SetChannel with its node. The selected
 * channel's node also serves the context menu. The selected item is painted in the focus color,
 * and all others are transparent.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using ChList;
using PriroRel.MyViews;
using PriroRel.WPF.Code;
using UIC;
using UIC.AppWindows;
using UIC.Epg;
using UIC.UIElementModels;
using UIC.UIElementModels.LongList;

namespace PriroRel.WPF.Renderers.NativeChannelList
{
	// The WPF list of a NativeChannelListView, made like WpfEpgEventsListView: a click plays the channel; its context menu is the channel's.
	internal class WpfChannelListView : ListView, ListItemModelBase.IListItemModelBaseOwner, PriroRel.Code.FtvPopupMenus.IChannelListContextMenuOwner
	{
		internal NativeChannelListView _View;

		public WpfChannelListView(ChListLayoutCreatorParams layout, NativeChannelListView v)
		{
			_View = v;
			ItemTemplate = (DataTemplate)System.Windows.Application.Current.Resources["CellTemplate"];
			Style = (Style)System.Windows.Application.Current.Resources["ChannelListListViewTemplate"];
			SelectionMode = SelectionMode.Single;
			Focusable = true;
			// The handler reads SelectedItem at button release, so it plays what the press
			// selected; with nothing selected or a non-channel item, nothing happens.
			MouseLeftButtonUp += (s, e) => OnItemClickFromItem(SelectedItem as ListItemModelBase);
		}

		public void OnDestroy() { }
		public void AfterFormsRendererInit(PriroRel.WPF.Renderers.Helpers.RendererNavigationHelper helper) { }

		public void MyOnFocusChanged(bool hasFocus)
		{
			if (hasFocus)
				Focus();
		}

		public Node IChannelListContextMenuOwner_GetCurrentNode()
		{
			return (SelectedItem as ChannelItemBaseModel)?.Node;
		}

		public object GetColorForItemModel(ListItemModelBase item)
		{
			return item == SelectedItem ? JalneRia.MyColors.FocusedColor.FormsColor2WPF() : Colors.Transparent;
		}

		public void OnItemClickFromItem(ListItemModelBase item)
		{
			var ch = item as ChannelItemBaseModel;
			if (ch != null)
				CPC.Engines.Main.SetChannel(new CPC.Engines.SetChannelParams(ch.Node, false));
		}

		public void OnItemLongPress(ListItemModelBase item, EpgListModel.EClickSource eClickSource) { }

		public AppWindow GetAppWindow()
		{
			// The current window, not one tied to this list.
			return AppWindowsManager.CurrentWindow;
		}
	}
}
