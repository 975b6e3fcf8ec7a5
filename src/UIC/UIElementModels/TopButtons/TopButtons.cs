using BaseEngine;
using CPC.Engines;
using UIC.AppWindows;
using UIC.MenuModels;
using UIC.MenuModels.PopupContextMenus;
using static UIC.PlatformDepended.API;

namespace UIC.UIElementModels.TopButtons
{
    // The lock of the toolbar: while locked the OSD stays (does not hide by itself).
    public class TopButtonLock : TopButtonBase
    {
        public static bool g_bLocked;

        public TopButtonLock(IGroup parent, TopButtonsParams p) : base(parent, p)
        {
        }

        public override string GetImageName()
        {
            return g_bLocked ? "toolbar_lock" : "toolbar_unlock";
        }

        public override void OnClick()
        {
            g_bLocked = !g_bLocked;
            UpdateImage();
        }
    }

    // Shows or hides the channel list's right description panel; wanted while the channel list is shown.
    public class TopButtonRightDescription : TopButtonBase
    {
        public static bool g_bRightDescriptionVisible = true;
        TopButtonLock _Lock;

        public TopButtonRightDescription(IGroup parent, TopButtonsParams p, TopButtonLock lockButton) : base(parent, p)
        {
            _Lock = lockButton;
            SetEnabledVisible(false);
        }

        public override string GetImageName()
        {
            return g_bRightDescriptionVisible ? "toolbar_right_description_on" : "toolbar_right_description_off";
        }

        public override void OnUpdateVisible(ELeftPanelMode mode, EVideoPanelMode videoMode)
        {
            SetEnabledVisible(mode == ELeftPanelMode.ChannelListMode);
        }

        public override void OnClick()
        {
            g_bRightDescriptionVisible = !g_bRightDescriptionVisible;
            UpdateImage();
        }
    }

    // Opens the video context menu of the current graph.
    public class TopButtonChannelContextMenu : TopButtonBase
    {
        public TopButtonChannelContextMenu(IGroup parent, TopButtonsParams p) : base(parent, p)
        {
        }

        public override string GetImageName()
        {
            return "toolbar_menu";
        }

        public override void OnClick()
        {
            GraphID gid = GraphID.Current();
            UicMenuItemList items = ProgDvbVideoContextMenu.CreateMain(OwnerAppWindow, gid);
            Menus.ShowContextMenu(items, OwnerAppWindow, gid, _View, 0, _ButtonBaseParams._LocalToolBarButtonSize);
        }
    }

    // Back from the VOD page to the previous one; wanted while the VOD page is shown.
    public class VodOsdToolbarTopButtonBackButton : TopButtonBase
    {
        public VodOsdToolbarTopButtonBackButton(IGroup parent, TopButtonsParams p) : base(parent, p)
        {
            SetEnabledVisible(false);
        }

        public override string GetImageName()
        {
            return "toolbar_back";
        }

        public override void OnUpdateVisible(ELeftPanelMode mode, EVideoPanelMode videoMode)
        {
            SetEnabledVisible(mode == ELeftPanelMode.Vod);
        }

        public override void OnClick()
        {
            OwnerAppWindow.IUIMainApi_Back(EBackType.UIC_Back, EMenuPanelDialogButton.BACK);
        }
    }

    // An indicator of the app header: a recording runs in the current graph.
    public class TopButtonRecordInd : TopButtonBase
    {
        public TopButtonRecordInd(IGroup parent, TopButtonsParams p, int checkPeriodMs) : base(parent, p)
        {
            Update();
        }

        public void Update()
        {
            Graph g = Main.GetCurrentGraph();
            SetEnabledVisible(g != null && g.IsAnyRecordingInGraph() != null);
        }

        public override string GetImageName()
        {
            return "toolbar_record";
        }

        // The recording's information dialog.
        public override void OnClick()
        {
            UIC.OSD.ChannelInfo.UICChannelInfoModel.ShowRecordProcessInfo(OwnerAppWindow);
        }
    }

    // An indicator of the app header: an update of the program is available.
    public class TopButtonUpdateInd : TopButtonBase
    {
        public static bool g_bUpdateAvailable;

        public TopButtonUpdateInd(IGroup parent, TopButtonsParams p, int checkPeriodMs) : base(parent, p)
        {
            SetEnabledVisible(g_bUpdateAvailable);
        }

        public override string GetImageName()
        {
            return "toolbar_update";
        }

        // An indicator only.
        public override void OnClick()
        {
        }
    }
}
