/*
 * Shows the EPG events of the current channel as a list, grouped by local calendar day.
 * RefreshList builds an EpgEventItemModel for each event and adds the days either as group models
 * (USE_GROUPS) or as fake header events in a flat list. It marks the event running now and toggles
 * _bNoEventsMode so the cell template switches between a placeholder and event cells only when
 * needed. Cell layout reads the static flags on EpgEventItemCell, so OnCreate and
 * UpdateShowDescription must set them before cells are created. FindItemByTime and GotoUtcTime
 * move the selection or marker to a time, and UpdateRecordInterval refreshes the reminder and
 * record marks.
 */
using CPC.Loc;
using EPG;
using EPG.Data;
using PriroRel.Code;
using PriroRel.FtvAppWindows;
using PriroRel.MyViews.CLOLV;
using JalneRia;
using System;
using System.Collections.Generic;
using System.Text;
using Xamarin.Forms;
using BaseTypes;
using CPC.Customization;
using UIC;
using UIC.UIElementModels;
using UIC.AppWindows;
using UIC.Helpers;
using UIC.LeftMenuPages;
using UIC.OptionsElements;
using UIC.Epg;
using UIC.DataSourcesHelpers;
using static UIC.PlatformDepended.API;
using static UIC.DisplayState;

#pragma warning disable CS0108 // Member hides inherited member; missing new keyword

namespace PriroRel.MyViews.UIEpg
{
    class EpgEventsListView : BaseEpgEventsListView, IEpgListView
    {



        /// <summary>
        /// Wraps one EpgEvent for binding; EpgEventItemCell binds its controls to Caption,
        /// Descritpion, DescrVisible, RightMarkColor and HorizontalTextAlignment.
        /// </summary>
        public class EpgEventItemModel : ListItemModelBase
        {
            EpgEvent _Event;
            EpgEventText _EventText;
            EpgEventsListView _Owner;

            public override string GetTextForWidth()
            {
                return Caption;
            }

            /// <summary>
            /// Raises a change notification so the bound mark strip reads RightMarkColor again;
            /// UpdateRecordInterval calls this on every item after scheduler data changes.
            /// </summary>
            public void UpdateRightMarkColor()
            {
                OnPropertyChanged("RightMarkColor");
            }

            public string Caption
            {
                get
                {
                    return GetEventCaptionForList(_Event, _EventText);
                }
            }

            /// <summary>
            /// Day-header fake events are centred, and ordinary events are start-aligned.
            /// </summary>
            public TextAlignment HorizontalTextAlignment
            {
                get
                {
                    return _Event.IsFakeEventForDayHeader ? TextAlignment.Center : TextAlignment.Start;
                }
            }

            /// <summary>
            /// Day-header rows get a fixed header color; every other row takes its color from the
            /// owning list view.
            /// </summary>
            public Color BackgroundColor
            {
                get
                {
                    if (_Event.IsFakeEventForDayHeader)
                    {
                        return MyColors.epg_day_header_back_color;
                    }
                    return (Color)_OwnerListView.GetColorForItemModel(this);
                }
            }

            protected override void BackgroundColor2Build()
            {
            }
            public EpgEvent GetEvent()
            {
                return _Event;
            }
            public string Descritpion
            {
                get
                {
                    return EpgFunctions.GetEventDesriptionForList(_Event, _EventText);
                }
            }

            /// <summary>
            /// own is the list view that hosts the item, and owner is this EPG view, which supplies
            /// the language ID, the record intervals and the archive test.
            /// </summary>
            public EpgEventItemModel(IListItemModelBaseOwner own, EpgEvent ev, EpgEventsListView owner) : base(own)
            {
                _Owner = owner;
                _Event = ev;
                // The text is chosen once, from the model's language ID at creation time, so a
                // language change needs new item models; UpdateLanguageID gets them by calling
                // RefreshList.
                _EventText = ev.GetDefaultEpgText(_Owner._Model.LanguageID);
            }

            /// <summary>
            /// The checks run in a fixed priority: reminder beats record, and both beat archive. An
            /// event that is both a reminder and in the archive shows the reminder color. Record
            /// checks are skipped when _RecordInterval is null, and transparent means no mark.
            /// </summary>
            public Color RightMarkColor
            {
                get
                {
                    if(_Owner._RecordInterval != null)
                    {
                        if (_Owner._RecordInterval.IsReminderTask(_Event))
                        {
                            return MyColors.epg_list_reminder_mark_color;
                        }
                        else if (_Owner._RecordInterval.IsRecordTask(_Event))
                        {
                            return MyColors.epg_list_record_mark_color;
                        }
                    }
                    if (_Owner.IsArchive(_Event))
                    {
                        return MyColors.epg_archive_mark_color;
                    }
                    return MyColors.Transparent;
                }
            }
            
            /// <summary>
            /// Hidden when the description is null or empty, and always hidden for day-header rows.
            /// </summary>
            public bool DescrVisible
            {
                get
                {
                    return !String.IsNullOrEmpty(Descritpion) && !_Event.IsFakeEventForDayHeader;
                }
            }
        }


        /// <summary>
        /// A row cell whose layout is fixed in its constructor from the static flags below.
        /// Changing the flags affects only cells created later, which is why UpdateShowDescription
        /// resets ItemTemplate.
        /// </summary>
        public class EpgEventItemCell : MyListView.ListItemViewCellBase
        {
            NativeGrid _MainLayout;

            /// <summary>
            /// Static and shared by every cell; written by OnCreate and UpdateShowDescription, read
            /// only in the constructor.
            /// </summary>
            public static bool g_bNeedDescription = true;
            public static int g_MaxDescriptionLines = 2;

            public EpgEventItemCell()
            {
                _MainLayout = new NativeGrid
                {
                    
                };

                _MainLayout.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                _MainLayout.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });



                // An 8-unit strip placed right-aligned in the same grid cell as the caption, so it
                // sits over the caption's right edge; its color comes from RightMarkColor.
                DefaultFrameworkGrid rightPart = new DefaultFrameworkGrid("mark")
                {

                };


                rightPart.SetBinding(VisualElement.BackgroundColorProperty, new Binding { Path = "RightMarkColor" });

                rightPart.WidthRequest = 8;
                rightPart.HorizontalOptions = LayoutOptions.End;
                _MainLayout.GridAdd(rightPart, 0, 0);

                CaptionLabel captionLabel = new CaptionLabel();

                // Without a description row the caption is limited to a single line.
                if (g_bNeedDescription == false)
                {
                    captionLabel.MaxLines = 1;
                }
                captionLabel.SetBinding(Label.TextProperty, new Binding { Path = "Caption" });
                captionLabel.Padding = new Thickness(Dimentions.LeftRightBorder, 0, Dimentions.LeftRightBorder,
                        g_bNeedDescription?0:Dimentions.VerticalDivForElements);//не дает панели с отметкой прикоснуться к верху

                captionLabel.SetBinding(Label.HorizontalTextAlignmentProperty, new Binding { Path = "HorizontalTextAlignment" });
                _MainLayout.GridAdd(captionLabel, 0, 0);


                if (g_bNeedDescription == true)
                {
                    // A second auto-height row for the description; the mark strip is later
                    // spanned over both rows so it covers the whole item.
                    _MainLayout.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                    _MainLayout.RowSpacing = 0;

                    DescriptionLabel desrLabel = new DescriptionLabel();
                    desrLabel.SetBinding(Label.TextProperty, new Binding { Path = "Descritpion" });
                    desrLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding { Path = "DescrVisible" });
                    
                    desrLabel.VerticalOptions = LayoutOptions.Fill;
                    desrLabel.Margin = new Thickness(0, Dimentions.CaptionAndDescriptionMinusDiv, 0, 0);

                    // 2 lines in the normal size mode and 4 in any other, as set in OnCreate.
                    desrLabel.MaxLines = g_MaxDescriptionLines;
                    desrLabel.FontSize = Dimentions.Font_Medium;
                    desrLabel.Padding = new Thickness(Dimentions.LeftRightBorder, 0, Dimentions.LeftRightBorder, Dimentions.VerticalDivForElements);
                    _MainLayout.GridAdd(desrLabel, 0, 1);

                    Grid.SetRowSpan(rightPart, 2);
                }

                // Treated as the CPC case on any Windows CPC platform or on CpcX86.
                bool isCpc = GlobalCPC.IsAnyWindowsCpcPlatform || GlobalCPC.CpcPlatform == ECpcPlatform.CpcX86;
                AfterConstructor(_MainLayout, isCpc);
                View = _MainLayout;

                _MainLayout.SizeChanged += MainLayout_SizeChanged;
            }

            private void InitContextMenu()
            {
                // The menu is built only when requested, from the model currently bound to the
                // cell, with the event passed as the menu tag; if a non-event model is bound,
                // nothing is built.
                Menus.InitContextMenu(_MainLayout, (sender, args) =>
                {
                    var em = BindingContext as EpgEventItemModel;
                    if (em != null)
                    {
                        var window = em._OwnerListView.GetAppWindow();

                        var menu = MenuPage.GenMenuItems.CreateMenus3(window, UIC.AppWindows.EMenuMode.EpgEvent,
                          new MenuPanelInitParams { TagForResultOrSecondParam = em.GetEvent() }, out _, true);
                        Menus.ConvertAndSetContextMenu(menu, _MainLayout, window.UIChListState.CurrentNode, BaseEngine.GraphID.Current());
                    }
                });
            }

            private void MainLayout_SizeChanged(object sender, EventArgs e)
            {
            }
        }

        /// <summary>
        /// Chooses between day group models (true) and a flat list with fake day-header events
        /// (false) in RefreshList.
        /// </summary>
        static bool USE_GROUPS = true;
        BaseDaysGroupedListView _BaseDaysGroupedListView;
        public EpgEventsListView(EpgListModel model, AppWindow w, bool forceShowDescription) : base(model)
        {
            _BaseDaysGroupedListView = new BaseDaysGroupedListView(w);
            // Descriptions are shown if the global EPG setting asks for them or the caller forces
            // them.
            OnCreate(true, EpgGridSettings.ShowDescription || forceShowDescription);

            DoNow();

        }

        /// <summary>
        /// Reads through the helper each time, so it becomes null once OnAfterDestroyView clears
        /// the helper's list.
        /// </summary>
        public MyListView _ListView { get { return _BaseDaysGroupedListView._ListView; } }

        public override void SetUIKeyEvent(IUIKeyEvent ev)
        {
            _ListView.UIKeyEvent = ev;
        }

        public override void SetRequestFocusOnToolBar(SimpleEventHandler ev)
        {
            // Adds to the helper's event, so repeated calls keep every handler subscribed.
            _BaseDaysGroupedListView.OnRequestFocusOnToolBar += ev;
        }

        /// <summary>
        /// The static cell flags are set before the helper creates the list, so cells made
        /// afterwards use them. Uneven rows follow the description flag, because rows with
        /// descriptions vary in height. Each call subscribes the selection and click handlers to
        /// the current list again.
        /// </summary>
        public override View OnCreate(bool isNeedDayHeaders, bool isNeedDescription)
        {
            EpgEventItemCell.g_bNeedDescription = isNeedDescription;
            EpgEventItemCell.g_MaxDescriptionLines = _BaseDaysGroupedListView.OwnerAppWindow.DisplayState.SizeMode == ESizeMode.normal ? 2 : 4;

            View rr=_BaseDaysGroupedListView.OnCreate(isNeedDayHeaders);
            _BaseDaysGroupedListView._ListView.HasUnevenRows = EpgEventItemCell.g_bNeedDescription;
            SetGroupTemplate();


		    // Non-event items, such as the empty placeholder, reach the model as a null event.
		    this._BaseDaysGroupedListView._ListView.ItemSelected += (object sender, SelectedItemChangedEventArgs args) => 
		    {
			    EpgEventItemModel epgItem = args.SelectedItem as EpgEventItemModel;
                _Model.OnSelect(epgItem?.GetEvent());
            };
			

		    this._BaseDaysGroupedListView._ListView.OnItemClick2 += OnClick;
			




            return rr;
        }

        /// <summary>
        /// Non-event items give a null event; the click source is passed on unchanged.
        /// </summary>
        protected virtual void OnClick(ListItemModelBase item, EpgListModel.EClickSource eClickSource)
        {
            EpgEventItemModel epgItem = item as EpgEventItemModel;
            _Model.OnEpgEventClick(epgItem?.GetEvent(), eClickSource);
        }

     

        public override object GetViewObject()
        {
            return _ListView;
        }

        //IEpgListView
        public override void UpdateShowDescription(bool isNeedDescription)
        {
            // In no-events mode the placeholder template is kept; RefreshList switches to event
            // cells once events appear, because _bNoEventsMode is true.
            EpgEventItemCell.g_bNeedDescription = isNeedDescription;
            _ListView.HasUnevenRows = isNeedDescription;

            if (!_bNoEventsMode)
            {
                SetNormalItemTemplate();
            }
            RefreshList();
        }

        public override void UpdateSchedulerList()
        {

            if (_ListView != null)
            {
                // Only refreshes record intervals and mark colors; the items are not rebuilt.
                UpdateRecordInterval();

            }

        }

        public override void UpdateLanguageID()
        {

            if (_ListView != null)
            {
                RefreshList();
            }
        }

        public override void OnBeforeDestroyView()
        {
        }

        public override void OnAfterDestroyView()
        {
            // After this, the _ListView property returns null, and UpdateSchedulerList,
            // UpdateLanguageID and RefreshList do nothing.
            _BaseDaysGroupedListView._ListView = null;
        }

        public SchedulerTimeIntervals GetRecordInterval() { return _RecordInterval; }



        /// <summary>
        /// All list changes sit between BatchBegin and BatchCommit. Every call rebuilds all item
        /// models from the channel's current event or archive timeline. A missing channel or
        /// timeline gives a null list and the placeholder path.
        /// </summary>
        protected override void RefreshList()
        {
            if (_ListView != null)
            {
                _ListView.BatchBegin();

                int currentItemIndex = 0;

                EpgChannel epgChannel = CurrentEpgChannel;
                
                EpgEventList epgEvents = epgChannel?.GetEventsOrArchiveTimeline();

                UpdateRecordInterval();

                if (USE_GROUPS)
                {
                    List<object> eventDayModels = new List<object>();
                    List<object> eventAllItemModels = new List<object>();

                    if (epgEvents != null)
                    {
                        // The channel's event list is read under its csEvents lock so it cannot
                        // change while being enumerated.
                        lock (epgEvents.csEvents)
                        {
                            if (epgEvents.Events.Count > 0)
                            {

                                DateTime currtime = DateTime.UtcNow;

                                // Days are split by local date. For example, at UTC+2, events at
                                // 21:00 and 23:00 UTC fall at local 23:00 and 01:00, which gives
                                // two day groups. A new group opens whenever an event's date
                                // differs from the previous event's date.
                                DateTime time = epgEvents.Events[0].UtcTimeAsDT.ToLocalTime().Date;
                                BaseDaysGroupedListView.EpgEventDayModel epgEventDay = new BaseDaysGroupedListView.EpgEventDayModel(time);

                                eventDayModels.Add(epgEventDay);


                                foreach (var ev in epgEvents.Events)
                                {
                                    if (ev.UtcTimeAsDT.ToLocalTime().Date != time)
                                    {
                                        time = ev.UtcTimeAsDT.ToLocalTime().Date;
                                        epgEventDay = new BaseDaysGroupedListView.EpgEventDayModel(time);
                                        eventDayModels.Add(epgEventDay);
                                    }

                                    EpgEventItemModel item = new EpgEventItemModel(_ListView, ev, this);

                                    {
                                        epgEventDay.Add(item);
                                        eventAllItemModels.Add(item);
                                        // The current event is the one whose [start, end) contains
                                        // now; if several match, the last one wins. If none match,
                                        // the index stays 0, so the first event is marked.
                                        if (currtime >= ev.UtcTimeAsDT && currtime < ev.UtcEndTimeAsDT)
                                        {
                                            currentItemIndex = eventAllItemModels.Count - 1;
                                        }
                                    }
                                }
                            }
                        }
                    }




                    // With no events, grouping is turned off and one placeholder row is shown. The
                    // template is replaced only on entering this mode or when none is set, so
                    // existing cells are not recreated needlessly.
                    if (eventAllItemModels.Count == 0)
                    {
                        _ListView.IsGroupingEnabled = false;

                        ListItemModelBase item = new MyListView.EmptyListItemModel(_ListView)
                        {
                            Caption = CPC.Loc.g.GetString("No EPG events")
                        };

                        List<object> l = new List<object>();
                        l.Add(item);


                        if (!_bNoEventsMode || _ListView.ItemTemplate == null)
                        {
                            SetEmptyTemplate();
                        }

                        _ListView.SetItems(l, -1, true, true);
                        // Records which template is active so later refreshes and GotoUtcTime know
                        // the list holds the placeholder.
                        _bNoEventsMode = true;
                    }
                    else
                    {
                        if (_bNoEventsMode || _ListView.ItemTemplate == null)
                        {
                            SetNormalItemTemplate();
                        }

                        // Passes both the day groups and the flat item list; currentItemIndex
                        // counts positions in the flat list.
                        _ListView.SetGroups(eventDayModels, eventAllItemModels, currentItemIndex);
                        if (currentItemIndex >= 0 && eventAllItemModels.Count > currentItemIndex)
                        {
                            _ListView.SetMarkerItem(eventAllItemModels[currentItemIndex] as EpgEventItemModel, true);
                        }

                        _bNoEventsMode = false;
                    }
                }
                else
                {
                    List<object> eventAllItemModels = new List<object>();


                    if (epgEvents != null)
                    {
                        lock (epgEvents.csEvents)
                        {
                            if (epgEvents.Events.Count > 0)
                            {

                                DateTime currtime = DateTime.UtcNow;

                                DateTime time = epgEvents.Events[0].UtcTimeAsDT.ToLocalTime().Date;

                                // Flat mode inserts a fake header event before each local day,
                                // labelled with the abbreviated weekday, year, abbreviated month
                                // and day. Headers are counted in eventAllItemModels, so
                                // currentItemIndex includes them.
                                eventAllItemModels.Add(new EpgEventItemModel(_ListView, EpgEvent.CreateFakeEventForDayHeader(time.ToString("ddd, yyyy MMM d")), this));


                                foreach (var ev in epgEvents.Events)
                                {
                                    if (ev.UtcTimeAsDT.ToLocalTime().Date != time)
                                    {
                                        time = ev.UtcTimeAsDT.ToLocalTime().Date;
                                        eventAllItemModels.Add(new EpgEventItemModel(_ListView, EpgEvent.CreateFakeEventForDayHeader(time.ToString("ddd, yyyy MMM d")), this));
                                    }

                                    EpgEventItemModel item = new EpgEventItemModel(_ListView, ev, this);

                                    {
                                        eventAllItemModels.Add(item);
                                        // Same [start, end) rule as in grouped mode; the last
                                        // matching event wins.
                                        if (currtime >= ev.UtcTimeAsDT && currtime < ev.UtcEndTimeAsDT)
                                        {
                                            currentItemIndex = eventAllItemModels.Count - 1;
                                        }
                                    }
                                }
                            }
                        }
                    }




                    if (eventAllItemModels.Count == 0)
                    {
                        _ListView.IsGroupingEnabled = false;
                        ListItemModelBase item = new MyListView.EmptyListItemModel(_ListView)
                        {
                            Caption = CPC.Loc.g.GetString("No EPG events")
                        };

                        List<object> l = new List<object>();
                        l.Add(item);


                        if (!_bNoEventsMode || _ListView.ItemTemplate == null)
                        {
                            SetEmptyTemplate();
                        }

                        _ListView.SetItems(l, -1, true, true);
                        _bNoEventsMode = true;
                    }
                    else
                    {
                        if (_bNoEventsMode || _ListView.ItemTemplate == null)
                        {
                            SetNormalItemTemplate();
                        }

                        _ListView.SetItems(eventAllItemModels, currentItemIndex, false, true);
                        if (currentItemIndex >= 0 && eventAllItemModels.Count > currentItemIndex)
                        {
                            _ListView.SetMarkerItem(eventAllItemModels[currentItemIndex] as EpgEventItemModel, true);
                        }

                        _bNoEventsMode = false;
                    }
                }
                _ListView.BatchCommit();
            }
        }

        /// <summary>
        /// Walks _ListView._Items in order and returns the index and model of the match, or -1.
        /// With near, a time before the first start gives item 0 and a time after the last start
        /// gives the last item; otherwise the first item whose end is at or after the time wins.
        /// Exact mode needs start &lt;= time &lt; end. Example: with items 10:00-11:00 and
        /// 11:00-12:00, the time 11:00 gives the first item with near (its end is inclusive) and
        /// the second item without it.
        /// </summary>
        int FindItemByTime(DateTime utc, out EpgEventItemModel evResult, bool near)
        {
            evResult = null;
            // Converted to seconds so it can be compared with UtcTimeSec and UtcEndTimeSec in the
            // scans.
            int secUtc = EpgEvent.DataTime2Seconds(utc);

            // With near and an empty list, the else branch runs, finds nothing and returns -1.
            if (near && _ListView._Items.Count > 0)
            {
                EpgEventItemModel em = (EpgEventItemModel)_ListView._Items[0];
                if (em.GetEvent().UtcTimeAsDT > utc)
                {
                    evResult = em;
                    return 0;
                }

                em = (EpgEventItemModel)_ListView._Items[_ListView._Items.Count - 1];
                if (em.GetEvent().UtcTimeAsDT < utc)
                {
                    evResult = em;
                    return _ListView._Items.Count - 1;
                }


                int currIndex = 0;
                foreach (EpgEventItemModel item in _ListView._Items)
                {
                    EpgEvent ev = item.GetEvent();
                    if (secUtc <= ev.UtcEndTimeSec)
                    {
                        evResult = item;
                        return currIndex;
                    }
                    currIndex++;
                }

            }
            else
            {
                int currIndex = 0;
                foreach (EpgEventItemModel item in _ListView._Items)
                {
                    EpgEvent ev = item.GetEvent();
                    if (secUtc >= ev.UtcTimeSec && secUtc < ev.UtcEndTimeSec)
                    {
                        evResult = item;
                        return currIndex;
                    }
                    currIndex++;
                }
            }

            return -1;
        }

        public override void DoRequestFocus()
        {
            (_BaseDaysGroupedListView.OwnerAppWindow as AppWindowForms).FocusManager.DoRequestFocus(_ListView);
        }

        //Возвращает выбранное событие
	    public override EpgEvent GetCurrentEvent()
        {
			// Null when nothing is selected or the selected row is not an event, such as the
			// placeholder.
			EpgEventItemModel eventItem = _ListView.SelectedItem as EpgEventItemModel;
			if (eventItem != null )
			{
				return eventItem.GetEvent();
			}
			return null; 
		}

        public override DateTime GetMarkerUtcTimeOrMin()
        {
            // Returns the start of the marked event, or DateTime.MinValue when no item is marked.
            ListItemModelBase lb = _ListView.MarkedItem;

            if (lb != null)
            {
                return ((EpgEventItemModel)lb).GetEvent().UtcTimeAsDT;
            }
            return DateTime.MinValue;
        }

        /// <summary>
        /// Returns false in no-events mode, when there is no channel or timeline, or when the list
        /// is gone. Focus is requested before the search, so it moves even if no item matches. The
        /// focus path selects the found item at the top. The other path unmarks, selects, resets
        /// the event template, marks again and centres the item.
        /// </summary>
        public override bool GotoUtcTime(DateTime utc, bool isFocus, bool nearIsGood)
        {
            if (_bNoEventsMode)
            {
                return false;
            }
            EpgChannel epgChannel = CurrentEpgChannel;


            if(epgChannel==null || epgChannel.GetEventsOrArchiveTimeline() == null || _ListView == null)
            {
                return false;
            }

            EpgEventItemModel evResult;

            int indResult = FindItemByTime(utc, out evResult, nearIsGood);

            if (isFocus)
            {
                this.DoRequestFocus();
            }

            if (indResult >= 0)
            {
                if (isFocus)
                {
                    _ListView.IBaseListKeyImpOwner_SelectItem(indResult, EEnsureVisibleMode.atTop);
                }
                else
                {
                    _ListView.SetMarkerItem(evResult, false);
                    _ListView.IBaseListKeyImpOwner_SelectItem(indResult, EEnsureVisibleMode.atTop);
                    SetNormalItemTemplate();
                    _ListView.SetMarkerItem(evResult, true);
                    _ListView.EnsureVisible(indResult, EEnsureVisibleMode.atCenter, false);
                }
                return true;
            }
            return false;
        }

        //Здесь установка шаблонов

        protected virtual void SetGroupTemplate()
        {
            // Group headers use the day cell from the helper view.
            this._BaseDaysGroupedListView._ListView.GroupHeaderTemplate = new DataTemplate(typeof(BaseDaysGroupedListView.EpgEventDayCell));
        }

        protected virtual void SetNormalItemTemplate()
        {
            _ListView.ItemTemplate = new DataTemplate(typeof(EpgEventItemCell));
        }

        protected virtual void SetEmptyTemplate()
        {
            _ListView.ItemTemplate = new DataTemplate(typeof(EmptyItemCell));
        }

        /// <summary>
        /// With no channel, _RecordInterval is cleared, so every item loses its record and reminder
        /// marks. Otherwise an existing interval set is refreshed for the channel's original ID;
        /// this method never creates one. Every event item is then told to re-read its mark color.
        /// The shown callers reach this only while _ListView is non-null.
        /// </summary>
        void UpdateRecordInterval()
        {
            var epgChannel = CurrentEpgChannel;
            if (epgChannel == null)
            {
                _RecordInterval = null;
                return;
            }

            List<ChannelID> chIDs = new List<ChannelID>();

            chIDs.Add(epgChannel.OrigenalChannel.m_ID);

            if (_RecordInterval != null)
            {
                _RecordInterval.UpdateRecordIntervals(chIDs);
            }
            if (_ListView._Items != null)
            {
                foreach (object o in _ListView._Items)
                {
                    EpgEventItemModel em = o as EpgEventItemModel;
                    if (em != null)
                        em.UpdateRightMarkColor();
                }
            }
        }

        /// <summary>
        /// Sets the key-event sink and adds the toolbar focus handler in one call.
        /// </summary>
        public void InitToolbar(IUIKeyEvent keyEvents, SimpleEventHandler focusOnToolbar)
        {
            SetUIKeyEvent(keyEvents);
            SetRequestFocusOnToolBar(focusOnToolbar);
        }
    }
}
