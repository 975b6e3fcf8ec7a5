using System.Collections.Generic;
using BaseEngine;
using BaseTypes;

namespace UIC.MultiChannel
{
    // A video window of the multi-channel view, as the engines' side sees it: a channel set without the engine, its graph.
    public interface IBaseMultiChannelVideoWindow
    {
        bool IsTV();
        void IBaseMultiChannelVideoWindow_OnSetChannel(Channel ch, bool isUseEngine);
        GraphID IBaseMultiChannelVideoWindow_GetGraphID();
    }

    // The playback panels of the playback window: the main one (index 0, TV or radio by the channel set) and the PiP tiles.
    // A channel set through Main makes the main panel when there is none, or a new one when the kind changes.
    public class ProgTVMultiChannelManager
    {
        public static ProgTVMultiChannelManager _m = new ProgTVMultiChannelManager();

        // A playback panel (TvPlaybackPanel, RadioPlaybackPanel), made by the window's CreatePlaybackPanel.
        public interface IPlaybackPanelBase
        {
            void Create(GraphID graphID, int index);
            void Destroy();
            GraphID GetGraphID();
            void UpdatePipstate(bool fullscreen);
            void OnResizeMainLayout();
            void OnRotate();
            void SetIndex2(int index);
            bool TryPipWindowClick(double x, double y, bool longClick);
        }

        private readonly List<IPlaybackPanelBase> _Panels = new List<IPlaybackPanelBase>();
        private bool _bMainIsRadio;

        public ProgTVMultiChannelManager()
        {
            CPC.Engines.Main.OnSetChannelOrFile += Main_OnSetChannelOrFile;
        }

        public IReadOnlyList<IPlaybackPanelBase> Panels { get { return _Panels; } }

        // A TV picture is shown (the main panel plays TV).
        public bool IsTvPlayback { get { return _Panels.Count > 0 && !_bMainIsRadio; } }

        private void Main_OnSetChannelOrFile(Channel ch, string fname, ESetChildChannelMode mode)
        {
            var wnd = UIC.AppWindows.AppWindowsManager.PlaybackWindow;
            if (wnd == null || ch == null)
                return;
            bool isRadio = ch.ChannelType == EChannelType.TYPE_RADIO;
            if (_Panels.Count > 0 && isRadio == _bMainIsRadio)
                return;
            if (_Panels.Count > 0)
            {
                _Panels[0].Destroy();
                _Panels.RemoveAt(0);
            }
            IPlaybackPanelBase panel = wnd.CreatePlaybackPanel(isRadio);
            _bMainIsRadio = isRadio;
            _Panels.Insert(0, panel);
            panel.Create(GraphID.Current(), 0);
            var panelMode = !isRadio ? UIC.AppWindows.EVideoPanelMode.TvContentPanel
                : wnd.DisplayState.IsPortrait ? UIC.AppWindows.EVideoPanelMode.RadioTopContentPanel : UIC.AppWindows.EVideoPanelMode.RadioContentPanel;
            if (wnd.IUIMainApi_VideoPanel_GetMode() != panelMode)
                wnd.IUIMainApi_SwitchMode(UIC.AppWindows.ELeftPanelMode.Unknown, panelMode);
        }

        // A PiP tile for a graph, after the panels there are.
        public IPlaybackPanelBase AddPipPanel(UIC.AppWindows.AppWindow wnd, GraphID graphID)
        {
            IPlaybackPanelBase panel = wnd.CreatePlaybackPanel(false);
            _Panels.Add(panel);
            panel.Create(graphID, _Panels.Count - 1);
            return panel;
        }

        public void RemovePanel(IPlaybackPanelBase panel)
        {
            int index = _Panels.IndexOf(panel);
            if (index < 0)
                return;
            _Panels.RemoveAt(index);
            panel.Destroy();
            for (int i = index; i < _Panels.Count; i++)
                _Panels[i].SetIndex2(i);
        }

        // A click at a point of the window: the tile under it takes it.
        public bool TryPipWindowClick(double x, double y, bool longClick)
        {
            foreach (IPlaybackPanelBase p in _Panels.ToArray())
                if (p.TryPipWindowClick(x, y, longClick))
                    return true;
            return false;
        }

        public void OnResizeMainLayout()
        {
            foreach (IPlaybackPanelBase p in _Panels.ToArray())
                p.OnResizeMainLayout();
        }

        public void OnRotate()
        {
            foreach (IPlaybackPanelBase p in _Panels.ToArray())
                p.OnRotate();
        }
    }
}
