/*
 * Base for placing extra video planes (picture in picture) over the main video. It keeps the owner
 * window and the list of video views, and computes margins that stack each extra panel up from the
 * bottom right corner. Most members are empty virtuals for derived classes. ResizeVideoPanels
 * calls UpdatePaddingForAllVideoPanels only when panels exist and logs any exception instead of
 * throwing.
 */
using static CPC.PlatformDepended;
using PriroRel.MyViews;
using PriroRel.VideoPanels;
using JalneRia;
using System;
using System.Collections.Generic;
using UIC;
using UIC.AppWindows;
using UIC.MultiChannel;
using Xamarin.Forms;

namespace PriroRel.MainForm
{
    //
    // Поддержка видио-панелей - pip 2.1
    // Данный класс просчитывает размеры для дополнительных видео-плоскостей. 
    // Панель portrait/landscape - не имеет значения, так как это просто z-оси видео-плоскостей, а трансформирование в портретный/ландшафтный вид настраивается отдельно.
    //

    public class VideoPanelsLayoutManagerBase : ITvPosition
    {
        public AppWindow OwnerAppWindow;

        /// <summary>
        /// A PIP panel is 0.22 of the screen height tall with a fixed 16:9 width, and the stack
        /// starts 0.22 of the screen height above the bottom.
        /// </summary>
        protected const double PIP_Scale = 0.22;
        protected const double PIP_FixedRatio = 16.0 / 9.0;
        protected const double PIP_BottomPadding = 0.22;

        protected View _OsdParentPanel = null;
        protected StackLayout _AdditionVideoLayout = null;

        protected Color _MainVideoPanelColor = MyColors.Black;

        #region IpP - settings
        protected double PIP_Spacing { get { return Dimentions.VerticalDivForElements; } }
        protected double PIP_RightPadding { get { return Dimentions.VerticalGroupsDiv / 2; } }
        #endregion

        #region Internal interface

        /// <summary>
        /// Index 0 is the main video; higher indexes are PIP panels.
        /// </summary>
        internal List<View> _VideoPanels = new List<View>();

        /// <summary>
        /// Returns the first panel, or null when the list is empty.
        /// </summary>
        internal virtual View ViewVideoPanelForWindowDeltaSize()
        {
            if (_VideoPanels.Count == 0)
                return null;

            return _VideoPanels[0];
        }

        #endregion

        //
        // Поддержка видио-панелей - pip 2.1
        //
        protected void UpdateVideoPanelPadding(View vpanel, int index)
        {
            // Example with a 1920x1080 screen, index 1, and spacing 8, VerticalGroupsDiv 16 (right
            // padding 8): vh 237.6, vw 422.4, top = 1080 - 237.6 - 245.6 - 16 = 580.8, bottom
            // 261.6, left = 1920 - 422.4 - 8 = 1489.6. Each higher index moves up by vh plus
            // spacing.
            var DisplayState = OwnerAppWindow.DisplayState;
            double h = DisplayState.ScreenHeightDip;
            double w = DisplayState.ScreenWidthDip;

            // The main panel gets no margin, so it fills its parent.
            if (index == 0)
            {
                vpanel.Margin = new Thickness(0);
                return;
            }

            double vh = DisplayState.ScreenHeightDip * PIP_Scale;
            double vw = vh * PIP_FixedRatio;

            double tb = PIP_BottomPadding * DisplayState.ScreenHeightDip;

            double top = DisplayState.ScreenHeightDip - tb - ((vh + PIP_Spacing) * index) - Dimentions.VerticalGroupsDiv;
            double bottom = DisplayState.ScreenHeightDip - top - vh;

            vpanel.Margin = new Thickness(DisplayState.ScreenWidthDip - vw - PIP_RightPadding, top, PIP_RightPadding, bottom);

            h = h - vpanel.Margin.VerticalThickness;
            w = w - vpanel.Margin.HorizontalThickness;
        }

        public VideoPanelsLayoutManagerBase(UIC.AppWindows.AppWindow w)
        {
            OwnerAppWindow = w;
        }

        public virtual View GetMainVideoPanel()
        {
            return null;
        }
        //
        // Сменилась высота/ширина экрана
        //
        public virtual void UpdatePaddingForAllVideoPanels()
        {
        }

        /// <summary>
        /// Does nothing with no panels; errors from derived layout code are logged rather than
        /// propagated to resize handlers.
        /// </summary>
        public void ResizeVideoPanels()
        {
            try
            {
                if (_VideoPanels.Count > 0)
                {
                    UpdatePaddingForAllVideoPanels();
                }
            }
            catch (Exception e)
            {
                CPC.UILog.Log("ResizeVideoPanels crash! " + e.ToString());
            }
        }


        #region Virtual interface, for redefine 

        /// <summary>
        /// Base hooks do nothing; derived managers supply panel setup, color, index and removal.
        /// </summary>
        public virtual void SetupVideoPanel(View v, int index, ProgTVMultiChannelManager.IPlaybackPanelBase vw)
        {
        }

        public virtual void SetMainVideoPanelColor (Color c) 
        {
        }

        public virtual void SetVideoPanelIndex(View v, int index, ProgTVMultiChannelManager.IPlaybackPanelBase vw, bool isCreate)
        {
        }

        public virtual void RemoveVideoPanel(View v)
        {
        }
        #endregion

        #region ITvPosition

        /// <summary>
        /// The ITvPosition members are no-ops here as well.
        /// </summary>
        public virtual void ITvPosition_Set(Grid parent)
        {
        }

        public virtual void ITvPosition_Reset()
        {
        }

        public virtual void ITvPosition_SetMargin(Thickness m)
        {
        }
        #endregion
    }
}
