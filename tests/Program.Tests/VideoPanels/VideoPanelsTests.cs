using System;
using JalneRia;
using PriroRel.MyViews;
using PriroRel.UIElements;
using PriroRel.UIElements.Scaner;
using Xamarin.Forms;
using Xunit;

namespace Program.Tests.VideoPanels
{
    // The video area's panels (TV, radio, equalizer, teletext, scheduler), its swipes and the scanner's views.
    public class VideoPanelsTests : IDisposable
    {
        readonly Color _SecondColor = MyColors.SecondColor, _ScannerMark2 = MyColors.ScannerMark2;

        public void Dispose()
        {
            MyColors.SecondColor = _SecondColor;
            MyColors.ScannerMark2 = _ScannerMark2;
        }

        [Fact]
        public void Scanner_level_shows_its_value_and_the_state_lights_its_marks()
        {
            MyColors.SecondColor = Color.Red;
            MyColors.ScannerMark2 = Color.Gray;
            var grid = new Grid();
            var place = new MyGridGroupVert(grid);
            var level = new ScanerSignalLevelModel();
            level.View = new ScanerSignalLevelView(place, level, "S");
            var state = new ScanerStateModel();
            state.View = new ScanerStateView(place, state, 2);
            var levelRow = (StackLayout)grid.Children[0];
            var marks = (StackLayout)grid.Children[1];

            level.SetValue(73, 1, true);
            var indicator = (SimpleSignalIndicator)levelRow.Children[1];
            Assert.Equal("73", ((Label)levelRow.Children[2]).Text);
            Assert.Equal(73, indicator.Value100);
            Assert.Equal(1, indicator.LockedOrMinus);
            Assert.True(levelRow.IsVisible);

            state.SetValue(1);
            Assert.Equal(Color.Red, marks.Children[0].BackgroundColor);
            Assert.Equal(Color.Gray, marks.Children[1].BackgroundColor);
            state.SetValue(0);
            Assert.Equal(Color.Gray, marks.Children[0].BackgroundColor);
        }
    }
}
