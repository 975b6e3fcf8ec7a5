/*
 * Shows scheduled tasks in a list grouped by local calendar day and opens an edit dialog when a
 * task is clicked. OnUpdateList posts to the UI thread, rebuilds the list under a lock on this
 * instance, and tells the window whether any tasks exist. OnBeforeDestoryView clears the list view
 * under the same lock, so a refresh queued after destruction does nothing. The nested model
 * exposes Time, Duration and Caption, which the nested cell binds to its three labels.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using CPC.Loc;
using static CPC.PlatformDepended;
using CPC.Scheduler;
using Tools;
using UIC;
using UIC.AppWindows;
using UIC.Helpers;
using UIC.PopupDialogs;
using UIC.UIElementModels;
using Xamarin.Forms;

namespace PriroRel.UIScheduler
{
    /// <summary>
    /// Uses the day-grouped list base; _ListView comes from the base and exists only after
    /// OnCreate.
    /// </summary>
    class SchedulerListView:MyViews.UIEpg.BaseDaysGroupedListView
    {
        public SchedulerListView(AppWindow w):
            base(w)
        { }

        List<SchedulerItem> _Items = new List<SchedulerItem>();

        /// <summary>
        /// The click handler is attached after the base has created the list view.
        /// </summary>
        public override View OnCreate(bool isNeedDayHeaders)
        {
            View v= base.OnCreate(isNeedDayHeaders);
            _ListView.OnItemClick += OnClick;
            return v;
        }

        /// <summary>
        /// Items that are not task models, such as the empty-list placeholder, are ignored. A task
        /// opens as an existing item: LocalFile tasks use the local-file editor, all other types
        /// the recording editor.
        /// </summary>
        private void OnClick(ListItemModelBase item)
        {
            if (!(item is SchedulerItemModel))
                return;

            DialogParams par = new DialogParams(OwnerAppWindow);
            par.SchedulerItem=((SchedulerItemModel)item)._Item;
            par.isNew = false;

            var dlg = new PopupDialogs.PopupBaseUIElementsDlg(par.OwnerAppWindow);

            if (dlg != null)
            {
                dlg.Show(par.SchedulerItem.m_Type == EType.LocalFile ? EUIElementsDialogID.SchedulerEdit_Local : EUIElementsDialogID.SchedulerEdit_Record, par);
            }
        }

        public void OnBeforeDestoryView()
        {
            // Taking the same lock as the refresh ensures a running rebuild finishes before the
            // view is dropped.
            lock(this)
                _ListView = null;
        }

        /// <summary>
        /// Can be called from any thread because the work is posted to the UI thread. Sender and
        /// args are not read, so the panel passes null for the first fill.
        /// </summary>
        public void OnUpdateList(object sender, EventArgs args)
        {
            Sync.UIRunAsync(() =>
                {
                    lock (this)
                    {
                        if (_ListView != null)
                        {
                            int tasksCount = RefreshList();

                            // The command tells the window whether the list is empty or not, based
                            // on the returned count.
                            OwnerAppWindow.IUIMainApi_SendSimpleCommand(tasksCount > 0 ? EUICSimpleCommands.ScheduleListNotEmpty : EUICSimpleCommands.ScheduleListEmpty);
                        }
                    }
                });
        }

        /// <summary>
        /// Returns the task count from the scheduler list, or 0 once the view is gone. A new day
        /// group starts whenever a task's local start date differs from the previous task's, so an
        /// unsorted list would repeat day headers.
        /// </summary>
        int RefreshList()
        {
            int numRecords = 0;
            if (_ListView != null)
            {
                int selIndex = 0;
                List<SchedulerItem> items = CPCScheduler._m.GetList();
                numRecords = items.Count;

                List<object> groups = new List<object>();
                List<object> grItems = new List<object>();

                if (items != null && items.Count > 0)
                {
                    // For example, tasks starting on local days 5, 5 and 6 give two groups: day 5
                    // with two cells and day 6 with one.
                    DateTime prevDateTime = items[0].m_UtcStartTime.ToLocalTime().Date;
                    EpgEventDayModel group = new EpgEventDayModel(prevDateTime);
                    groups.Add(group);

                    foreach (SchedulerItem item in items)
                    {
                        DateTime dtday = item.m_UtcStartTime.ToLocalTime().Date;

                        if (dtday != prevDateTime)
                        {
                            prevDateTime = dtday;
                            group = new EpgEventDayModel(prevDateTime);
                            groups.Add(group);
                        }
                        SchedulerItemModel cell = new SchedulerItemModel(_ListView, item);
                        group.Add(cell);
                        // Cells go both into their day group and into a flat list; SetGroups
                        // receives both.
                        grItems.Add(cell);
                    }
                }

                // With no tasks, grouping is turned off and a single placeholder row with its own
                // template is shown, with selection -1.
                if (grItems.Count == 0)
                {
                    _ListView.IsGroupingEnabled = false;
                    MyViews.MyListView.EmptyListItemModel item = new MyViews.MyListView.EmptyListItemModel(_ListView);
                    item.Caption = g.GetString("No tasks");
                    List<object> li = new List<object>();
                    li.Add(item);
                    _ListView.ItemTemplate = new DataTemplate(typeof(MyViews.EmptyItemCell));
                    _ListView.SetItems(li, -1, true, true);
                }
                else
                {
                    _ListView.IsGroupingEnabled = true;
                    _ListView.ItemTemplate = new DataTemplate(typeof(SchedulerItemCell));
                    _ListView.GroupHeaderTemplate = new DataTemplate(typeof(EpgEventDayCell));
                    _ListView.SetGroups(groups, grItems, selIndex);
                }

                // selIndex stays 0, so the first row is selected in both the empty and the filled
                // case.
                if (selIndex >= 0)
                {
                    _ListView.IBaseListKeyImpOwner_SelectItem(selIndex);
                }
            }
            return numRecords;
        }

        /// <summary>
        /// Row model for one task, holding the scheduler item it shows.
        /// </summary>
        public class SchedulerItemModel : MyViews.FTVListItemModelBase
        {
            public SchedulerItem _Item;

            public SchedulerItemModel(ListItemModelBase.IListItemModelBaseOwner own, SchedulerItem it):
                base(own)
            {
                _Item = it;
            }

            public string Time
            {
                get
                {
                    // Only the local time of day of the UTC start is shown; the date comes from
                    // the group header.
                    return TimeFormat.LongTimeStringLocal(_Item.m_UtcStartTime.ToLocalTime().TimeOfDay);
                }
            }

            public string Duration
            {
                get
                {
                    return TimeFormat.LongTimeStringLocal(_Item.m_Duration);
                }
            }

            public string Caption
            {
                get
                {
            		// Builds the channel caption, or the Unknown text when the channel is not
            		// found, then the provider caption in brackets. The execution-error text is
            		// appended when m_LastExecuteResult is negative, giving the form name
            		// [provider] - error.
            		BaseTypes.Channel ch = ChList.ChannelList._m.FindChannel(_Item.m_ChannelID);
                    string deviceName = "";
                    if (_Item.m_LastExecuteResult < 0)
                       deviceName = " - "+ g.GetString("Task execution error");

                    string name = ch == null ? g.GetString("Unknown") : ch.m_Caption;

                    Providers.Provider provider = Providers.ProvidersManager._m.FindProviderForDeviceID(_Item.m_ChannelID.m_DevID);
                    if (provider != null)
                        name += String.Format(" [{0}]", provider.GetCaption());

                    return  name + deviceName;
                }
            }

            /// <summary>
            /// Width measurement uses the same text as the caption label.
            /// </summary>
            public override string GetTextForWidth()
            {
                return Caption;
            }
        }

        /// <summary>
        /// Horizontal row of time, duration and caption labels bound by name to the model's
        /// properties; AfterConstructor runs before the row becomes the cell's View.
        /// </summary>
        public class SchedulerItemCell:MyViews.MyListView.ListItemViewCellBase
        {
            Xamarin.Forms.StackLayout _Mark=new Xamarin.Forms.StackLayout();

            public SchedulerItemCell()
            {
                MyViews.NativeStackLayout lr = new MyViews.NativeStackLayout(true);
                lr.Orientation = Xamarin.Forms.StackOrientation.Horizontal;

                var timeLabel = new MyViews.CaptionLabel();
                timeLabel.MinimumWidthRequest = Dimentions.TextBoxShortWidth;
                timeLabel.Margin = new Thickness(Dimentions.LeftRightBorder, 0, Dimentions.LeftRightBorder, 0);
                lr.Children.Add(timeLabel);

                var durationLabel = new MyViews.CaptionLabel();
                durationLabel.MinimumWidthRequest = Dimentions.TextBoxShortWidth;
                durationLabel.Margin = new Thickness(0, 0, Dimentions.LabelLeft, 0);
                lr.Children.Add(durationLabel);

                var captionLabel = new MyViews.CaptionLabel { };
                lr.Children.Add(captionLabel);

                timeLabel.SetBinding(Label.TextProperty, "Time");
                durationLabel.SetBinding(Label.TextProperty, "Duration");
                captionLabel.SetBinding(Label.TextProperty, "Caption");

                AfterConstructor(lr, false);

                View = lr;
            }
        }
    }
}
