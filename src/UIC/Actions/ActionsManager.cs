using System;
using System.Collections.Generic;
using BaseEngine;
using BaseTypes;
using ChList;
using CPC.Engines;
using UIC.AppWindows;
using UIC.Actions.Items;

namespace UIC.Actions
{
    // Runs the actions of keys, buttons and menu items (EAction) on the current window:
    // volume steps (Audio's step) and mute with the volume OSD, zoom steps with the zoom OSD, radio channel
    // up/down, exit.
    public class ActionsManager
    {
        public static ActionsManager _m = new ActionsManager();

        public void Execute(EAction a)
        {
            switch (a)
            {
                case EAction.osd_down1:
                    Audio._m.StepVolume(-1);
                    ShowVolume();
                    break;
                case EAction.osd_up1:
                    Audio._m.StepVolume(1);
                    ShowVolume();
                    break;
                case EAction.osd_toggle_mute:
                case EAction.VolumeMute:
                    Audio._m.ToggleMute();
                    ShowVolume();
                    break;
                case EAction.osd_down3:
                    ZoomIn.SetZoom(ZoomIn.GetZoom() - ZoomIn.ZoomStep);
                    ShowZoom();
                    break;
                case EAction.osd_up3:
                    ZoomIn.SetZoom(ZoomIn.GetZoom() + ZoomIn.ZoomStep);
                    ShowZoom();
                    break;
                case EAction.RadioUp:
                    StepRadioChannel(-1);
                    break;
                case EAction.RadioDown:
                    StepRadioChannel(1);
                    break;
                case EAction.Exit:
                    if (AppWindowsManager.MainWindow != null)
                        AppWindowsManager.MainWindow.AsyncCloseWindow();
                    break;
            }
        }

        // An action by its name ("Exit", "osd_up1" ...); the parameter is for actions that take one.
        public void ExecuteByAlias(string alias, string param)
        {
            EAction a;
            if (Enum.TryParse(alias, true, out a))
                Execute(a);
        }

        // The first LEFT/RIGHT on the channel info: the volume down/up (and its OSD).
        public void DoFirstLeftRight(AppWindow w, MyKeycode key)
        {
            if (key == MyKeycode.DPAD_LEFT)
                Execute(EAction.osd_down1);
            else if (key == MyKeycode.DPAD_RIGHT)
                Execute(EAction.osd_up1);
        }

        // The next (step 1) or previous radio channel of the list, cyclic, from the playing one.
        static void StepRadioChannel(int step)
        {
            List<Node> radio = ChannelList._m.RadioRoot.Children;
            if (radio.Count == 0)
                return;
            ChannelID cur = CurrentChannelStore.UI_GetCurrent_ChannelID(GraphID.Current());
            int i = radio.FindIndex(n => n.Channel is Channel && ((Channel)n.Channel).m_ID.CompareIDes(cur) == 0);
            int next = i < 0 ? 0 : ((i + step) % radio.Count + radio.Count) % radio.Count;
            Main.SetChannel((Channel)radio[next].Channel, GraphID.Current());
        }

        static void ShowVolume()
        {
            AppWindow w = AppWindowsManager.CurrentWindow;
            if (w != null && w.OSD != null)
                w.OSD.ShowVolume();
        }

        static void ShowZoom()
        {
            AppWindow w = AppWindowsManager.CurrentWindow;
            if (w != null && w.OSD != null)
                w.OSD.ShowZoom();
        }
    }
}
