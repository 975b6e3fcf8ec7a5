using System;
using System.Collections.ObjectModel;
using UIC.AppWindows;
using Xamarin.Forms;

namespace PriroRel.MyViews.UIEpg
{
	// A list grouped by local days (the EPG's events, the scheduler's tasks): a group per day with its header.
	class BaseDaysGroupedListView
	{
		public AppWindow OwnerAppWindow { get; private set; }

		public MyListView _ListView { get; set; }

		// The list gives the focus up to the toolbar above it.
		public event SimpleEventHandler OnRequestFocusOnToolBar;

		public BaseDaysGroupedListView(AppWindow w)
		{
			OwnerAppWindow = w;
		}

		public virtual View OnCreate(bool isNeedDayHeaders)
		{
			_ListView = new MyListView(OwnerAppWindow);
			_ListView.IsGroupingEnabled = isNeedDayHeaders;
			if (isNeedDayHeaders)
				_ListView.GroupHeaderTemplate = new DataTemplate(typeof(EpgEventDayCell));
			_ListView.VerticalOptions = LayoutOptions.FillAndExpand;
			_ListView.HorizontalOptions = LayoutOptions.FillAndExpand;
			return _ListView;
		}

		// A day's group: its items, and the day as its header's caption.
		public class EpgEventDayModel : ObservableCollection<object>
		{
			public DateTime Day { get; private set; }

			public EpgEventDayModel(DateTime localDay)
			{
				Day = localDay;
			}

			public string Caption { get { return Day.ToString("ddd, yyyy MMM d"); } }
		}

		// A day's header.
		public class EpgEventDayCell : ViewCell
		{
			public EpgEventDayCell()
			{
				var caption = new CaptionLabel();
				caption.BackgroundColor = JalneRia.MyColors.epg_day_header_back_color;
				caption.Padding = new Thickness(UIC.Dimentions.LeftRightBorder, 0);
				caption.SetBinding(Label.TextProperty, new Binding { Path = "Caption" });
				View = caption;
			}
		}
	}
}
