/*
 * Shows a channel's EPG events as a WPF list that can be driven by keys and mouse through
 * IBaseListKeyImpOwner. SetNodes builds one WpfEpgEventItemModel per event at the same index as in
 * _Events, or a single placeholder model when there are none. Besides WPF's own selection, two
 * positions are tracked: the logical focus index _oldSelectedIndex, which survives loss of
 * keyboard focus, and the marker item, initially the event running now. Clicks and OK presses go
 * to the view model's OnEpgEventClick, and the press detector chooses between plain and CTRL
 * sources.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using EPG.Data;
using PriroRel.MyViews;
using PriroRel.MyViews.UIEpg;
using UIC;
using UIC.Actions;
using UIC.Epg;
using UIC.Helpers;
using UIC.Managers;
using UIC.UIElementModels.BaseListKeyImp;
using Xamarin.Forms.Platform.WPF;

namespace PriroRel.WPF.Renderers.NativeEpg
{
	internal class WpfEpgEventsListView : ListView, IEpgEventListView, IBaseListKeyImpOwner
	{
		internal NativeEpgEventsListView _View;
		private bool _bLastTimeInEmptyMode;

		private LongPressDurationDetector _LongPressDetector = new LongPressDurationDetector();
		private List<EpgEvent> _Events;
		private List<object> _EventModels;
		/// <summary>
		/// True while only the placeholder row is shown; IsNoEvents reads it.
		/// </summary>
		private bool _LastItemIsEmpty;
		/// <summary>
		/// Marker row model, compared by reference in SetMarkerItem.
		/// </summary>
		internal object _MarketItem;
		internal SchedulerTimeIntervals _RecordInterval; // of CurrentEpgChannel

		public WpfEpgEventsListView(NativeEpgEventsListView v)
		{
			_View = v;
			ItemTemplate = (DataTemplate)System.Windows.Application.Current.Resources["CellTemplate"];
			Style = (Style)System.Windows.Application.Current.Resources["ChannelListListViewTemplate"];
			var x = GroupStyle; // tak żeby go utworzyć w odpowiednim miejscu w drzewie

			PreviewMouseDown += WpfEpgEventsListView_MouseDown;
			PreviewMouseUp += WpfEpgEventsListView_PreviewMouseUp;
			PreviewKeyDown += WpfEpgEventsListView_PreviewKeyDown;
			PreviewKeyUp += WpfEpgEventsListView_PreviewKeyUp;

			SelectionMode = SelectionMode.Single;
			Focusable = true;
			// Static brush shared by every item model.
			WpfEpgEventItemModel._MainColor = new SolidColorBrush(JalneRia.MyColors.MainColor.ToMediaColor());
			MaxHeight = UIC.AppWindows.AppWindowsManager.MainWindow.DisplayState.ScreenHeightDip;
		}

		private void WpfEpgEventsListView_PreviewKeyUp(object sender, KeyEventArgs e)
		{
			if (MyKeycodes.IsOKKey(PriroRel.WPF.Code.KeyConvertor.ToCPC(e)))
			{
				// Uses the logical focus index rather than SelectedIndex, which is -1 whenever the
				// list lacks focus.
				int i = IBaseListKeyImpOwner_GetCurrentItemIndex();
				if (i >= 0 && i < _Events.Count)
				{
					EpgEvent ev = _Events[i];
					// OnUp returning true selects CTRLOK_KEY, otherwise OK_KEY. The key counts as
					// handled even when no event is current.
					if (_LongPressDetector.OnUp())
					{
						this._View.Model.OnEpgEventClick(ev, UIC.Epg.EpgListModel.EClickSource.CTRLOK_KEY);
					}
					else
					{
						this._View.Model.OnEpgEventClick(ev, UIC.Epg.EpgListModel.EClickSource.OK_KEY);
					}
				}
				e.Handled = true;
			}
			else
				e.Handled = false;
		}

		private void WpfEpgEventsListView_PreviewKeyDown(object sender, KeyEventArgs e)
		{
			if (MyKeycodes.IsOKKey(PriroRel.WPF.Code.KeyConvertor.ToCPC(e)))
			{
				_LongPressDetector.OnDown();
				e.Handled = true;
			}
			else
				e.Handled = false;
		}

		private int GetClickItemIndex(object OriginalSource)
		{
			// The clicked element's DataContext leads back to its row container. Clicks on the
			// placeholder row, or outside any row, yield -1.
			FrameworkElement fe = (FrameworkElement)OriginalSource;
			var item = ItemContainerGenerator.ContainerFromItem(fe.DataContext) as ListViewItem;
			if (item != null)
			{
				object data = item.DataContext;
				if (!(data is PriroRel.WPF.Renderers.NativeChannelList.EmptyListModel))
				{
					return Items.IndexOf(data);
				}
			}
			return -1;
		}

		private void WpfEpgEventsListView_PreviewMouseUp(object sender, MouseButtonEventArgs e)
		{
			if (e.ChangedButton == MouseButton.Left)
			{
				int fi = GetClickItemIndex(e.OriginalSource);
				if (fi >= 0)
				{
					SetFocusedIndexValue(fi, true);
					// _Events and _EventModels share indexes, so the row index picks the event
					// directly.
					EpgEvent ev = _Events[fi];
					(this._View.Renderer as WpfEpgEventsListView).SetCurrentEvent(ev);
					if (_LongPressDetector.OnUp())
					{
						this._View.Model.OnEpgEventClick(ev, UIC.Epg.EpgListModel.EClickSource.CTRLCLICK);
					}
					else
					{
						this._View.Model.OnEpgEventClick(ev, UIC.Epg.EpgListModel.EClickSource.CLICK);
					}
				}
			}
		}

		private void WpfEpgEventsListView_MouseDown(object sender, MouseButtonEventArgs e)
		{
			// The right button only moves focus. The left button starts the detector that
			// PreviewMouseUp reads.
			if (e.ChangedButton == MouseButton.Right)
			{
				int fi = GetClickItemIndex(e.OriginalSource);
				if (fi >= 0)
				{
					SetFocusedIndexValue(fi, true);
				}
			}
			else if (e.ChangedButton == MouseButton.Left)
			{
				_LongPressDetector.OnDown();
			}
		}

		public void OnDestroy() { }
		public void AfterFormsRendererInit(PriroRel.WPF.Renderers.Helpers.RendererNavigationHelper helper) { }
		public void MyOnFocusChanged(bool hasFocus)
		{
			try
			{
				if (hasFocus)
				{
					Focus(); // if without your help anyway not have focus because in mono we only bind action. WPF is tip-top
					// Losing focus cleared SelectedIndex but kept _oldSelectedIndex, so the
					// previously focused row is restored here.
					if (_oldSelectedIndex >= 0 && SelectedIndex < 0)
						SelectedIndex = _oldSelectedIndex;
				}
				else
					SelectedIndex = -1;
			}
			catch { }
		}
		public void AfterCreate() { }
		#region IBaseListKeyImpOwner
		public void IBaseListKeyImpOwner_SelectItem(int index, UIC.Helpers.EEnsureVisibleMode evm)
		{
			SetFocusedIndexValue(index, false);
			EnsureVisible(index);
		}
		public bool IBaseListKeyImpOwner_IsEnabled(int index) { return true; }
		public bool IBaseListKeyImpOwner_IsBackButtonEnabled() { return true; }
		public void IBaseListKeyImpOwner_ToBackButton()
		{
			if (_View._FormsView._OnSwichToToolBar != null)
			{
				_View._FormsView._OnSwichToToolBar();
			}
		}
		public int IBaseListKeyImpOwner_GetItemCount()
		{
			// Counts real events only, so the placeholder row of an empty list is never reported.
			if (_Events != null)
			{
				return _Events.Count;
			}
			return 0;
		}

		public void SetCurrentEvent(EpgEvent item)
		{
			SelectedIndex = _oldSelectedIndex = _Events.IndexOf(item);
		}

		public int IBaseListKeyImpOwner_GetCurrentItemIndex()
		{
			return _oldSelectedIndex;
		}
		public int IBaseListKeyImpOwner_GetPageUpDownCount() { return 10; }


		public void EnsureVisible(int index)
		{
			if (index >= 0)
				ScrollIntoView(Items[index]);
		}
		public void RequestFocus()
		{
			// tak w communicator mono to robią, to tak jak tam:
			(UIC.AppWindows.AppWindowsManager.CurrentWindow as FtvAppWindows.AppWindowForms).FocusManager.DoRequestFocus(_View);
		}
		int _oldSelectedIndex = -1 /*nie powinien płynąć z innych widoków*/;
		public void SetFocusedIndexValue(int index, bool withUpdate)
		{
			if (index >= 0 && Items.Count > index)
			{
				int oldFocusedIndex = _oldSelectedIndex;
				_oldSelectedIndex = index;
				// WPF selection is shown only while the list has focus, and _oldSelectedIndex
				// keeps the position either way. Both the new row and the previous row repaint
				// their backgrounds so the highlight moves.
				SelectedIndex = IsFocused ? index : -1;
				((WpfEpgEventItemModel)_EventModels[index]).UpdateBackground();
				if (oldFocusedIndex >= 0 && oldFocusedIndex != index)
					((WpfEpgEventItemModel)_EventModels[oldFocusedIndex]).UpdateBackground();
			}
			else
			{
				// An out-of-range index clears focus completely and repaints the row that lost it.
				SelectedIndex = -1;
				int oldFocusedIndex = _oldSelectedIndex;
				_oldSelectedIndex = -1;
				if (oldFocusedIndex >= 0)
					((WpfEpgEventItemModel)_EventModels[oldFocusedIndex]).UpdateBackground();
			}
		}
		#endregion
		public void SetNodes(List<EpgEvent> events)
		{
			// Clears the marker while _EventModels still holds the old models, so the old marker
			// row repaints itself.
			SetMarkerItem(-1, false);
			_oldSelectedIndex = -1;
			_EventModels = new List<object>();
			_Events = events;
			int indexOfcurrentTimeEvent = -1;

			// produce EventModels
			if (events != null)
			{
				int nowSec = EpgEvent.DataTime2Seconds(DateTime.UtcNow);
				foreach (EpgEvent e in events)
				{
					_EventModels.Add(new WpfEpgEventItemModel(e, this));
					if (nowSec >= e.UtcTimeSec && nowSec < e.UtcEndTimeSec)
						indexOfcurrentTimeEvent = _EventModels.Count - 1; //uwaga: nie można break-ować ponieważ lista tworzy modele dla ilu jest możemy
				}
			}

			// An empty list puts one placeholder into _EventModels while _Events stays empty, so
			// index checks elsewhere are made against _Events.
			bool emptyMode = _EventModels.Count == 0;
			BeginInit();
			if (emptyMode)
				_EventModels.Add(new PriroRel.WPF.Renderers.NativeChannelList.EmptyListModel("No EPG events"));

			ItemsSource = _EventModels;
			SetItemTemplateType(emptyMode);
			EndInit();
			_bLastTimeInEmptyMode = emptyMode;

			// When several events cover the current time, the last of them is used.
			if (indexOfcurrentTimeEvent >= 0)
			{
				SetMarkerItem(indexOfcurrentTimeEvent, false);
				SetFocusedIndexValue(indexOfcurrentTimeEvent, false);
				EnsureVisible(indexOfcurrentTimeEvent);
			}
		}
		public bool IsNoEvents()
		{
			return _LastItemIsEmpty;
		}

		public bool GotoUtcTime(DateTime utc, bool isFocus, bool nearIsGood /*= false*/)
		{
			int index = FindItemByTime(utc, nearIsGood);
			if (index >= 0)
			{
				// With isFocus set, only logical focus moves. Otherwise the marker moves to the
				// found event as well.
				if (isFocus)
				{
					SetFocusedIndexValue(index, false);
					EnsureVisible(index);
				}
				else
				{
					SetMarkerItem(index, false);
					SetFocusedIndexValue(index, false);
					EnsureVisible(index);
				}
				return true;
			}
			else
			{
				return false;
			}
		}

		private int FindItemByTime(DateTime utc, bool near)
		{
			if (_Events == null)
				return -1;

			// In near mode, a time before the first start gives 0, a time after the last start
			// gives the last index, and anything else gives the first event ending at or after
			// utc. For events 10:00–11:00 and 11:00–12:00, utc 11:00 gives the first event here,
			// but the second in exact mode, where the end is exclusive.
			if (near && _Events.Count > 0)
			{
				if (_Events[0].UtcTimeAsDT > utc)
					return 0;
				else if (_Events[_Events.Count - 1].UtcTimeAsDT < utc)
					return _Events.Count - 1;

				foreach (EpgEvent e in _Events)
				{
					if (utc <= e.UtcEndTimeAsDT)
						return _Events.IndexOf(e);
				}
			}
			else
			{
				foreach (EpgEvent e in _Events)
				{
					if (utc >= e.UtcTimeAsDT && utc < e.UtcEndTimeAsDT)
						return _Events.IndexOf(e);
				}
			}

			return -1;
		}

		private void SetItemTemplateType(bool isEmpty)
		{
			_LastItemIsEmpty = isEmpty;
			if (isEmpty)
				ItemTemplate = (DataTemplate)System.Windows.Application.Current.Resources["ChannelListItem_EmptyList"];
			else
			{
				// The template is chosen by a global flag on the cell class and is applied again
				// on every SetNodes.
				if (PriroRel.MyViews.UIEpg.EpgEventsListView.EpgEventItemCell.g_bNeedDescription)
					ItemTemplate = (DataTemplate)System.Windows.Application.Current.Resources["EpgEventItem_WithDescr"];
				else
					ItemTemplate = (DataTemplate)System.Windows.Application.Current.Resources["EpgEventItem_OnlyCaption"];
			}
		}

		public void UpdateListEditMode()
		{
		}


		public void SetMarkerItem(int it, bool needUpdate)
		{
			// -1 clears the marker. Setting the same model again returns early without repainting.
			object p = it >= 0 ? _EventModels[it] : null;
			if (p == _MarketItem)
				return;

			if (_MarketItem != null)
				((WpfEpgEventItemModel)_MarketItem).UpdateBackground();
			_MarketItem = p;
			if (p != null)
				((WpfEpgEventItemModel)p).UpdateBackground();
		}

		public void UpdateRecordInterval()
		{
			// The interval comes from the forms view and is refreshed for the current channel
			// only; then each row recolours its right mark.
			_RecordInterval = _View._FormsView._RecordInterval;
			if (_Events == null)
				_RecordInterval = null;
			else
			{
				List<BaseTypes.ChannelID> it = new List<BaseTypes.ChannelID>();
				it.Add(_View._FormsView.CurrentEpgChannel.OrigenalChannel.m_ID);
				_RecordInterval.UpdateRecordIntervals(it);

				if (Items != null)
				{
					foreach (var item in Items)
					{
						var cell = item as WpfEpgEventItemModel;
						if (cell != null)
						{
							cell.UpdateRightMarkColor();
						}
					}
				}
			}
		}

		public DateTime GetMarkerUtcTimeOrMin()
		{
			var m = _MarketItem as WpfEpgEventItemModel;
			if (m != null)
				return m._Event.UtcTimeAsDT;

			// brak event-u znacznika
			return DateTime.MinValue;
		}

		public EpgEvent GetCurrentEvent()
		{
			// Prefers WPF's selection and falls back to logical focus. The bound against the event
			// count keeps the placeholder from being cast.
			int i = SelectedIndex;
			if (i < 0) i = _oldSelectedIndex;

			if (i >= 0 && i < IBaseListKeyImpOwner_GetItemCount())
				return ((WpfEpgEventItemModel)_EventModels[i])._Event;

			return null;
		}
	}
}
