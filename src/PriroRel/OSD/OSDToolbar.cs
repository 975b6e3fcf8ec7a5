/*
 * Builds the OSD top toolbar as a grid with one fixed-height row, filled through a horizontal
 * group in creation order. The order is an optional expanded left-menu panel, back button, clock,
 * battery, a star-width drag area, volume, search/EPG items, lock, description, context menu and
 * window buttons. CreateView decides from platform, window and option state which items exist, and
 * collects the buttons in _Buttons. AfterCreate subscribes to menu-mode and orientation events,
 * and OnDestroy unsubscribes and destroys the children. Whenever the grid is resized,
 * UpdateVisibleOfButtons shares the free width among items in GetAllItems order. The timer, resize
 * and destroy paths take the same lock, and _bTerminated stops late callbacks.
 */
using System;
using System.Collections.Generic;
using PriroRel.Code;
using PriroRel.MyViews;
using PriroRel.UIElements;
using static CPC.PlatformDepended;
using UIC;
using UIC.AppWindows;
using UIC.Helpers;
using UIC.Layouts;
using UIC.UIElementModels;
using UIC.UIElementModels.TopButtons;
using Xamarin.Forms;
using PriroRel.UIElements.TopPanel;
using static UIC.PlatformDepended.API;

namespace PriroRel.OSD
{
    class OSDToolbar : BaseUITopPanel
    {
        /// <summary>
        /// Grid returned by CreateView; the expanded panel, every button and the drag area become
        /// its children.
        /// </summary>
        Grid _MainLayout = new DefaultFrameworkGrid(nameof(OSDToolbar));
        /// <summary>
        /// Grid built by InitLayout. Its width and margin are deducted in UpdateVisibleOfButtons,
        /// so CreateView creates it on both branches before returning.
        /// </summary>
        Grid _LeftMenuExpendedPanelStackLayout;

        /// <summary>
        /// Parameters shared by every top button. They are built in the constructor so that buttons
        /// and helpers can reach OwnerAppWindow.
        /// </summary>
        UIC.UIElementModels.TopButtons.TopButtonsParams _ButtonBaseParams;
        TopButtonChannelContextMenu _TopButtonChannelContextMenu;
        VodOsdToolbarTopButtonBackButton _BackButtonForVod;

        TopButtonLock _TopButtonLock;
        TopButtonRightDescription _TopButtonRightDescription;
        TopPanelClockView _TopPanelClockView;
        TopPanelBatteryLevelView _TopPanelBatteryLevelView;
        TopPanelVolumeView _TopPanelVolumeView;

        SearchEpgPanelHelper _SearchEpgPanelHelper;
        WindowButtonsHelper _WindowButtonsHelper;

        /// <summary>
        /// Buttons created by this toolbar and by the helpers that receive this list. They get
        /// focus and visibility updates on menu-mode changes and are destroyed in OnDestroy.
        /// </summary>
        List<TopButtonBase> _Buttons = new List<TopButtonBase>();

        public OSDToolbar(AppWindow o) : base(o)
        {
            _ButtonBaseParams = new TopButtonsParams(null, false, OwnerAppWindow);
        }

        /// <summary>
        /// Row height is the button size plus the border, plus the top safe-area inset when one is
        /// requested. For example, 40 + 4 + 24 gives 68.
        /// </summary>
        static public double FixHeight
        {
            get
            {
                return Dimentions.ToolBarButtonSize + Dimentions.LeftRightBorder + (MobileFullscreenMode.IsRequestSafeAreaPadding() ? FTVDisplayState.SafeAreaPadding.Top : 0);
            }
        }

        public override View CreateView()
        {
            // Read once so that the first-line and second-line volume branches see the same
            // answer.
            bool bNeedVisibleVolume = TopPanelVolumeView.IsNeedVisibleVolume;

            _MainLayout.ColumnSpacing = Dimentions.ToolBarButtonDiv;
            _MainLayout.HorizontalOptions = LayoutOptions.FillAndExpand;
            MyGridGroupHor hg = new MyGridGroupHor(_MainLayout);
            // The first row has the fixed toolbar height. A second, auto-height row is added only
            // for a second-line volume.
            _MainLayout.RowDefinitions.Add(new RowDefinition()
            {
                Height = FixHeight
            });
            _MainLayout.HeightRequest = FixHeight;


            // Starting with no columns makes ColumnDefinitions.Count equal the next free column
            // index, which iWndColumn relies on.
            _MainLayout.ColumnDefinitions.Clear();

            // In left-menu mode the expanded panel is created first. In right-menu mode it is
            // created after every other item.
            if (!Options.RightMenuMode)
            {
                _LeftMenuExpendedPanelStackLayout = InitLayout(hg);
            }

            // The back button is created only when the channel list isn't opened by a second tap
            // and the window header API is unavailable.
            if (!OwnerAppWindow.VideoTapMode.bOpenChannelListBySecondTap && !_ButtonBaseParams.OwnerAppWindow.AppWindowHeaderApi.IsPossible())
            {
                _Buttons.Add(_BackButtonForVod = new VodOsdToolbarTopButtonBackButton(hg, _ButtonBaseParams));
            }


            if (MobileFullscreenMode.IsFullscreen())
            {
                _TopPanelClockView = new TopPanelClockView(hg, OwnerAppWindow);
            }

            if (FtvPlatformDepended.BatteryLevel.IsNeedBattery() && MobileFullscreenMode.IsFullscreen())
            {
                _TopPanelBatteryLevelView = new TopPanelBatteryLevelView(hg, OwnerAppWindow);
            }

            // The drag area takes the next column index and a star width, so it absorbs leftover
            // space and pushes every later item to the right edge.
            int iWndColumn = _MainLayout.ColumnDefinitions.Count;
            _MainLayout.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Star });
            _MainLayout.GridAdd(new NativeTouchReceiverMoveWnd(_ButtonBaseParams.OwnerAppWindow), iWndColumn, 0);

            if (bNeedVisibleVolume && !_bVolumeInSecondLine)
            {
                _TopPanelVolumeView = new TopPanelVolumeView(OwnerAppWindow);
                hg.AddChild(_TopPanelVolumeView.Root);
            }



            _SearchEpgPanelHelper = new SearchEpgPanelHelper();
            if (_SearchEpgPanelHelper != null)
            {
                _SearchEpgPanelHelper.Create(_Buttons, hg, _ButtonBaseParams, null);
            }

            // In mobile portrait mode no lock button exists, so the description button is handed a
            // null lock.
            if (!_ButtonBaseParams.OwnerAppWindow.DisplayState.IsMobilePortraitMode)
            {
                _Buttons.Add(_TopButtonLock = new TopButtonLock(hg, _ButtonBaseParams));
            }
            _Buttons.Add(_TopButtonRightDescription = new TopButtonRightDescription(hg, _ButtonBaseParams, _TopButtonLock));


            // Picture-in-picture support decides whether the context menu goes before or after the
            // window buttons.
            bool bPictInPict = OsPictureInPicture != null && OsPictureInPicture.IsPossible();
            if (bPictInPict == false)
            {
                //Обычное размещение контекстного меню
                _Buttons.Add(_TopButtonChannelContextMenu = new TopButtonChannelContextMenu(hg, _ButtonBaseParams));
            }


            _WindowButtonsHelper = new WindowButtonsHelper();
            _WindowButtonsHelper.Create(_Buttons, hg, _ButtonBaseParams, WindowButtonsHelper.EOwner.gui, true);

            if (bPictInPict)
            {
                //Если пиктЕрр , то размешаем кнопку контекстного меню справа (после кнопок восстановелния/свернуть окно)
                _Buttons.Add(_TopButtonChannelContextMenu = new TopButtonChannelContextMenu(hg, _ButtonBaseParams));
            }


            // The second-line volume sits in row 1, column 0, spanning the columns that exist at
            // this point. It is inset by one button size on each side.
            if (_bVolumeInSecondLine && bNeedVisibleVolume)
            {
                _TopPanelVolumeView = new TopPanelVolumeView(OwnerAppWindow);

                _MainLayout.RowDefinitions.Add(new RowDefinition()
                {
                    Height = GridLength.Auto
                });


                _MainLayout.GridAdd(_TopPanelVolumeView.Root, 0, 1);

                Grid.SetColumnSpan(_TopPanelVolumeView.Root, _MainLayout.ColumnDefinitions.Count);

                _TopPanelVolumeView.SetSecondLineMode(true);

                _TopPanelVolumeView.Root.Margin = new Thickness(Dimentions.ToolBarButtonSize, 0, Dimentions.ToolBarButtonSize, 0);
            }


            // UpdateVisibleOfButtons is registered as the delayed size-changed handler. When
            // registration reports true, every item is hidden until the first real sizing.
            if (FrameworkConverter.SetDelayedSizeChangedIfNeed(_MainLayout, UpdateVisibleOfButtons))
            {
                HideAllItems();
            }

            if (Options.RightMenuMode)
            {
                _LeftMenuExpendedPanelStackLayout = InitLayout(hg);
            }

            // Applies the current menu mode once, because the change event is only subscribed in
            // AfterCreate.
            LeftMenuPanelManager_OnChangeMeniMode(OwnerAppWindow.LeftMenuPanelManager.LeftPanelMode);

            // Subscribed here, unlike the menu and orientation events in AfterCreate. OnDestroy
            // removes it first.
            OwnerAppWindow.ChRightDescriptionPanelManager.OnVisibleChanged += ChRightDescriptionPanelManager_OnVisibleChanged;

            return _MainLayout;
        }

        /// <summary>
        /// An orientation change can change the safe-area inset, so the row height and the grid
        /// height are both recomputed.
        /// </summary>
        void OnChangeOrientation()
        {
            _MainLayout.RowDefinitions[0].Height = FixHeight;
            _MainLayout.HeightRequest = FixHeight;
        }

        /// <summary>
        /// The argument is ignored; the current menu mode is re-queried and reapplied to all
        /// buttons.
        /// </summary>
        void ChRightDescriptionPanelManager_OnVisibleChanged(bool HideFromBack)
        {
            LeftMenuPanelManager_OnChangeMeniMode(OwnerAppWindow.IUIMainApi_GetMenuMode());
        }

        /// <summary>
        /// Buttons can take focus only when the left panel is neither side nor full. Each button
        /// then decides its own visibility from the menu mode and the video mode.
        /// </summary>
        void LeftMenuPanelManager_OnChangeMeniMode(ELeftPanelMode mode)
        {
            EVideoPanelMode videoMode = OwnerAppWindow.IUIMainApi_VideoPanel_GetMode();
            bool bIsFocusable = mode != ELeftPanelMode.side && mode != ELeftPanelMode.full;
            foreach (TopButtonBase btn in _Buttons)
            {
                btn.SetFocusable(bIsFocusable);
                btn.OnUpdateVisible(mode, videoMode);
            }
            if (_BackButtonForVod != null)
            {
                _BackButtonForVod.OnUpdateVisible(mode, OwnerAppWindow.IUIMainApi_VideoPanel_GetMode());
            }
        }

        public override void AfterCreate()
        {
            if (_TopPanelVolumeView != null)
            {
                _TopPanelVolumeView.AfterCreate();
            }
            OwnerAppWindow.LeftMenuPanelManager.OnChangeMenuMode += LeftMenuPanelManager_OnChangeMeniMode;
            OwnerAppWindow.DisplayState.OnChangeOrientation += OnChangeOrientation;
        }

        /// <summary>
        /// Order sets width priority, because UpdateVisibleOfButtons offers the remaining width to
        /// each item in turn. Entries for items that were never created are null, and both callers
        /// skip them. Volume is listed early when the video panel is fullscreen or partial-screen,
        /// otherwise near the end.
        /// </summary>
        List<ITopPanelItem> GetAllItems()
        {
            EVideoPanelMode videoMode = OwnerAppWindow.IUIMainApi_VideoPanel_GetMode();
            bool bVolumeVisibleInLeft = videoMode == EVideoPanelMode.visible_fullscreen || videoMode == EVideoPanelMode.visible_partialscreen;

            var items = new List<ITopPanelItem>();
            items.Add(_TopButtonChannelContextMenu);
            items.Add(_BackButtonForVod);
            if (bVolumeVisibleInLeft && !_bVolumeInSecondLine)
            {
                items.Add(_TopPanelVolumeView);
            }

            items.Add(_WindowButtonsHelper.TopButtonWindowMinimization);
            items.Add(_WindowButtonsHelper.TopButtonWindowClose);
            items.AddRange(ExpandedButtonPanelForLeftCaptionMenu.g_TopExpandedItems);
            items.Add(_TopButtonRightDescription);

            if (_SearchEpgPanelHelper != null)
            {
                _SearchEpgPanelHelper.AddTopPanelItems(items);
            }

            if (bVolumeVisibleInLeft == false && !_bVolumeInSecondLine)
            {
                items.Add(_TopPanelVolumeView);
            }
            items.Add(_TopPanelBatteryLevelView);
            items.Add(_TopPanelClockView);
            items.Add(_WindowButtonsHelper.TopButtonAndroidPIP);
            items.Add(_TopButtonLock);

            return items;

        }

        /// <summary>
        /// Offers each non-null item a width of -1, leaving none to claim; this is used before the
        /// first delayed sizing.
        /// </summary>
        void HideAllItems()
        {
            List<ITopPanelItem> items = GetAllItems();

            
            double width = -1;
            foreach (ITopPanelItem item in items)
            {
                if (item != null)
                {
                    item.ITopPanelItem_UpdateWidthPull(ref width);
                }
            }
        }



        void UpdateVisibleOfButtons()
        {
            // The height is stored before the termination and width checks, so it is updated even
            // when sizing is skipped.
            ExpandedButtonPanelForLeftCaptionMenu.g_LastToolbarHeight = _MainLayout.Height;

            lock (this)
            {
                // A width of zero or less means no layout pass has happened yet, so nothing is
                // sized.
                if (_bTerminated || _MainLayout.Width <= 0)
                {
                    return;
                }

                const double CategoryButtonWidth = 0;

                double oBoderAndWidth = CategoryButtonWidth;



                double oDiv = _MainLayout.ColumnSpacing;

                // The budget is the grid width minus padding, the window-button divider model,
                // three column spacings, the expanded panel with its margin, and a zero category
                // width. For example, 1000 − 10 − 24 − (200 + 8) leaves 758.
                double width = _MainLayout.Width - _MainLayout.Padding.HorizontalThickness;

                width -= _WindowButtonsHelper.CurrentHorizontalDivModelWidth;
                width -= oDiv * 3;

                width -= _LeftMenuExpendedPanelStackLayout.Width + _LeftMenuExpendedPanelStackLayout.Margin.HorizontalThickness;

                width -= oBoderAndWidth;


                List<ITopPanelItem> items = GetAllItems();


                // Grouping the visibility changes lets the grid apply them together at
                // BatchCommit.
                _MainLayout.BatchBegin();

                foreach (ITopPanelItem item in items)
                {
                    // Each item may lower width through the ref argument. When it reports true,
                    // one column spacing is also deducted, for example 718 − 8 = 710.
                    if (item != null && item.ITopPanelItem_UpdateWidthPull(ref width))
                    {
                        width -= oDiv;
                    }
                }

                // Whatever width is left goes to the first-line volume. The search helper then
                // makes its own pull and receives the rest.
                if (_TopPanelVolumeView != null && !_bVolumeInSecondLine)
                {
                    _TopPanelVolumeView.ApplyWidth(width + oBoderAndWidth);
                }
                if (_SearchEpgPanelHelper != null)
                {
                    _SearchEpgPanelHelper.ITopPanelItem_UpdateWidthPull(ref width);
                    _SearchEpgPanelHelper.ApplyWidth(width + oBoderAndWidth);
                }

                _MainLayout.BatchCommit();
            }
        }

        /// <summary>
        /// Runs the clock and battery ticks on the UI thread under the toolbar lock, skips them
        /// after destroy, and swallows any exception.
        /// </summary>
        public override void OnTimer()
        {
            Sync.UIRunAsync(() =>
            {
                try
                {
                    lock (this)
                    {
                        if (!_bTerminated)
                        {
                            if (_TopPanelClockView != null)
                            {
                                _TopPanelClockView.OnTimer();
                            }
                            if (_TopPanelBatteryLevelView != null)
                            {
                                _TopPanelBatteryLevelView.OnTimer();
                            }
                        }
                    }
                }
                catch { }
            });
        }

        public override void OnDestroy()
        {
            // Removed before base.OnDestroy, outside the lock, since it was subscribed in
            // CreateView.
            OwnerAppWindow.ChRightDescriptionPanelManager.OnVisibleChanged -= ChRightDescriptionPanelManager_OnVisibleChanged;

            base.OnDestroy();
            lock (this)
            {
                // Set under the lock, so a queued timer or resize callback that runs afterwards
                // returns without touching destroyed views.
                _bTerminated = true;

                ExpandedButtonPanelForLeftCaptionMenu.DoneLayout();

                OwnerAppWindow.LeftMenuPanelManager.OnChangeMenuMode -= LeftMenuPanelManager_OnChangeMeniMode;
                OwnerAppWindow.DisplayState.OnChangeOrientation -= OnChangeOrientation;



                foreach (TopButtonBase b in _Buttons)
                {
                    b.OnDestroy();
                }

                if (_TopPanelVolumeView != null)
                {
                    _TopPanelVolumeView.OnDestroy();
                }
                if (_TopPanelClockView != null)
                {
                    _TopPanelClockView.OnDestroy();
                }
                if (_TopPanelBatteryLevelView != null)
                {
                    _TopPanelBatteryLevelView.OnDestroy();
                }

            }

        }

        bool _bTerminated;
        bool _bVolumeInSecondLine;

        /// <summary>
        /// Creates the expanded left-menu panel grid and adds it to the parent group. It fills the
        /// grid through the static expanded panel. Its margin faces the toolbar content: on the
        /// right in left-menu mode, on the left in right-menu mode.
        /// </summary>
        static public Grid InitLayout(IGroup parent)
        {
            Grid MainLayout = new DefaultFrameworkGrid(nameof(InitLayout));
            
            MainLayout.ColumnSpacing = Dimentions.ToolBarButtonDiv;
            if (!Options.RightMenuMode)
            {
                MainLayout.Margin = new Thickness(0, 0, Dimentions.VerticalGroupsDiv, 0);
            }
            else
            {
                MainLayout.Margin = new Thickness(Dimentions.VerticalGroupsDiv, 0, 0, 0);
            }
            parent.AddChild(MainLayout);


            ExpandedButtonPanelForLeftCaptionMenu.InitLayout2(new MyGridGroupHor(MainLayout));

            
            return MainLayout;
        }
    }
}
