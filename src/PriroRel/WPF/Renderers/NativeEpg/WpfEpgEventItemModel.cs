/*
 * A bindable row for WpfEpgEventsListView. Caption and description come from the event's default
 * text in the list model's language, fetched once in the constructor. The color properties are
 * computed on each read from the owner's state, so after the focus, the marked item or the record
 * tasks change, the owner must call UpdateBackground or UpdateRightMarkColor, or the bindings keep
 * the old colors.
 */
using System.ComponentModel;
using System.Windows.Media;
using EPG;
using EPG.Data;
using JalneRia;
using PriroRel.WPF.Code;

namespace PriroRel.WPF.Renderers.NativeEpg
{
	// A row of the WPF EPG list (its templates bind Caption, Descritpion, MainColor, BackgroundColor and RightMarkColor),
	// as the Forms list's EpgEventItemModel: the marked (running) event and the focused one have their background.
	class WpfEpgEventItemModel : INotifyPropertyChanged
	{
		/// <summary>
		/// Static and shared by every row; null unless assigned.
		/// </summary>
		public static Brush _MainColor;

		internal EpgEvent _Event;
		EpgEventText _EventText;
		WpfEpgEventsListView _Owner;

		public event PropertyChangedEventHandler PropertyChanged;

		public WpfEpgEventItemModel(EpgEvent ev, WpfEpgEventsListView owner)
		{
			_Event = ev;
			_Owner = owner;
			_EventText = ev.GetDefaultEpgText(owner._View.Model.LanguageID);
		}

		public string Caption { get { return BaseEpgEventsListView.GetEventCaptionForList(_Event, _EventText); } }

		public string Descritpion { get { return EpgFunctions.GetEventDesriptionForList(_Event, _EventText); } }

		public Brush MainColor { get { return _MainColor; } }

		public Brush BackgroundColor
		{
			get
			{
				// Focus wins over the marked item: a row that is both gets the focused color.
				// IndexOf is a linear search on each read.
				if (_Owner.IBaseListKeyImpOwner_GetCurrentItemIndex() >= 0 && _Owner.Items.IndexOf(this) == _Owner.IBaseListKeyImpOwner_GetCurrentItemIndex())
					return new SolidColorBrush(MyColors.FocusedColor.FormsColor2WPF());
				if (_Owner._MarketItem == this)
					return new SolidColorBrush(MyColors.ActiveButNotFocusedColor.FormsColor2WPF());
				return Brushes.Transparent;
			}
		}

		public Brush RightMarkColor
		{
			get
			{
				var ri = _Owner._RecordInterval;
				// Marks go by priority: reminder, then record, then archive. An event that is both
				// a reminder and a recording shows the reminder color.
				if (ri != null && ri.IsReminderTask(_Event))
					return new SolidColorBrush(MyColors.epg_list_reminder_mark_color.FormsColor2WPF());
				if (ri != null && ri.IsRecordTask(_Event))
					return new SolidColorBrush(MyColors.epg_list_record_mark_color.FormsColor2WPF());
				if (_Event.m_bArchive)
					return new SolidColorBrush(MyColors.epg_archive_mark_color.FormsColor2WPF());
				return Brushes.Transparent;
			}
		}

		public void UpdateBackground()
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("BackgroundColor"));
		}

		public void UpdateRightMarkColor()
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("RightMarkColor"));
		}
	}
}
