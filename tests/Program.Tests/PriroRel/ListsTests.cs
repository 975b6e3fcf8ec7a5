using System;
using System.Collections.Generic;
using System.Linq;
using BaseTypes;
using CPC.Scheduler;
using EPG;
using EPG.Data;
using JalneRia;
using PriroRel.MyViews;
using PriroRel.MyViews.UIEpg;
using UIC.AppWindows;
using UIC.Epg;
using Xamarin.Forms;
using Xunit;
using EpgItem = PriroRel.MyViews.UIEpg.EpgEventsListView.EpgEventItemModel;

namespace Program.Tests.PriroRel
{
    // The lists: EPG events, as their panels create and drive them.
    public class ListsTests : IDisposable
    {
        static DateTime Local(int day, int h, int m) => new DateTime(2026, 5, day, h, m, 0, DateTimeKind.Local).ToUniversalTime();

        readonly EpgEvent A = new EpgEvent(Local(3, 21, 0), Local(3, 22, 30), "A", "");
        readonly EpgEvent B = new EpgEvent(Local(3, 22, 30), Local(4, 0, 15), "B", "");
        readonly EpgEvent C = new EpgEvent(Local(4, 0, 15), Local(4, 1, 0), "C", "");
        readonly EpgChannel _Epg = new EpgChannel(new Channel { m_ID = new ChannelID(new DeviceID(), 7) });

        public ListsTests()
        {
            MyColors.OnColorScheme(false, false, false);
            EpgInstance.MainStorage.CurrentEpgChannel = _Epg;
        }

        public void Dispose()
        {
            EpgInstance.MainStorage.CurrentEpgChannel = null;
            foreach (var task in CPCScheduler._m.GetList())
                CPCScheduler._m.Remove(task);
        }

        // As EpgListPanel makes it.
        static EpgEventsListView NewEpgList(out EpgListModel model)
        {
            var w = new AppWindow(MultiAppWindow.EID.ID_MAIN);
            model = new EpgListModel(w);
            return new EpgEventsListView(model, w, false);
        }

        // The rows shown: "day: events" per group, or the captions of the items.
        static string[] Rows(EpgEventsListView list)
        {
            return list._ListView.ItemsSource.Cast<object>().Select(o => o is BaseDaysGroupedListView.EpgEventDayModel d
                ? d.Caption + ": " + string.Join(", ", d.Cast<EpgItem>().Select(i => i.Caption))
                : ((MyListView.EmptyListItemModel)o).Caption).ToArray();
        }

        [Fact]
        public void EpgList_groups_by_local_day_finds_times_marks_now_and_tasks_and_passes_clicks()
        {
            _Epg.Events.Events.AddRange(new[] { A, B, C });
            var list = NewEpgList(out var model);
            Assert.Equal(new[] { "Sun, 2026 May 3: 21:00 A, 22:30 B", "Mon, 2026 May 4: 00:15 C" }, Rows(list));

            Assert.True(list.GotoUtcTime(C.UtcTimeAsDT.AddMinutes(10), false, false));
            Assert.Same(C, list.GetCurrentEvent());
            Assert.False(list.GotoUtcTime(A.UtcTimeAsDT.AddHours(-1), false, false));
            Assert.True(list.GotoUtcTime(A.UtcTimeAsDT.AddHours(-1), false, true));
            Assert.Same(A, list.GetCurrentEvent());

            var items = list._ListView._Items.Cast<EpgItem>().ToList();
            var cell = (ViewCell)list._ListView.ItemTemplate.CreateContent();
            cell.BindingContext = items[2];
            var mark = ((Grid)cell.View).Children[0];
            Assert.Equal(MyColors.Transparent, mark.BackgroundColor);
            A.m_bArchive = true;
            CPCScheduler._m.Add(new SchedulerItem { m_Type = EType.Reminder, m_ChannelID = _Epg.OrigenalChannel.m_ID, m_UtcStartTime = B.UtcTimeAsDT, m_Duration = TimeSpan.FromMinutes(105) });
            CPCScheduler._m.Add(new SchedulerItem { m_Type = EType.Record, m_ChannelID = _Epg.OrigenalChannel.m_ID, m_UtcStartTime = C.UtcTimeAsDT, m_Duration = TimeSpan.FromMinutes(45) });
            list.UpdateSchedulerList();
            Assert.Equal(MyColors.epg_list_record_mark_color, mark.BackgroundColor);
            Assert.Equal(new[] { MyColors.epg_archive_mark_color, MyColors.epg_list_reminder_mark_color }, items.Take(2).Select(i => i.RightMarkColor));

            var clicks = new List<string>();
            model.OnEventClick += (ev, source) => clicks.Add(ev.GetDefaultEpgText(null).Name + " " + source);
            list._ListView.SendItemTapped(items[1]);
            Assert.Equal(new[] { "B CLICK" }, clicks);

            var now = new EpgEvent(DateTime.UtcNow.AddMinutes(-5), DateTime.UtcNow.AddMinutes(25), "Now", "");
            _Epg.Events.Events.AddRange(new[] { now, new EpgEvent(DateTime.UtcNow.AddMinutes(25), DateTime.UtcNow.AddMinutes(60), "Next", "") });
            list.DoNow();
            Assert.Equal(now.UtcTimeAsDT, list.GetMarkerUtcTimeOrMin());
        }

        [Fact]
        public void EpgList_without_events_shows_one_row_then_groups_events_by_their_start_day()
        {
            var list = NewEpgList(out _);
            Assert.Equal(new[] { "No EPG events" }, Rows(list));
            Assert.False(list.GotoUtcTime(DateTime.UtcNow, false, true));

            _Epg.Events.Events.AddRange(new[] { B, C });
            list.UpdateLanguageID();
            Assert.True(list._ListView.IsGroupingEnabled);
            Assert.Equal(new[] { "Sun, 2026 May 3: 22:30 B", "Mon, 2026 May 4: 00:15 C" }, Rows(list));
        }
    }
}
