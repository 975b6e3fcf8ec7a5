/*
 * Runs one graph on a system player implementation held in _PlayerImp, which derived classes
 * supply. Control calls (stop, pause, the video window controller) and the nested graph's queries
 * (media properties, tracks, time shift, seeking) are all passed on to that implementation,
 * reading _PlayerImp at each call. The engine is also the owner the implementation reports to,
 * sending its state and errors on to GraphStatus, and the surface events object, passing a
 * surface's creation and destruction to the implementation. Zoom, ratio, letterbox, screenshot,
 * equalizer and recording are defaults that a derived engine may override.
 */
using System;
using System.Collections.Generic;
using BaseEngine;
using BaseEngine.VideoSurface;
using BaseTypes;

namespace CPC.Engines.SystemPlayers
{
    // An engine over a system player (LibVLC, the WPF media element): it plays on one graph, hands its player the video window,
    // reports the player's state to GraphStatus, and is itself what draws on the window's surface (GetVideoPanelOfPlayer).
    public abstract class SystemPlayerEngineBase : IBaseEngine, ISystemPlayerImpOwner, IVideoSurfaceEvents
    {
        /// <summary>
        /// Null until a derived class sets it; every use in this class checks for null, so calls
        /// made before then do nothing or return empty results.
        /// </summary>
        protected BaseUIPlayerImplementation _PlayerImp;
        private readonly Graph _Graph;

        public BaseUIPlayerImplementation PlayerImp { get { return _PlayerImp; } }

        protected SystemPlayerEngineBase(GraphID id)
        {
            // The graph is made once and Engine_GetGraphOrCurrent returns it for any id. Passing
            // this engine lets the graph read _PlayerImp on each call, so it follows any later
            // replacement of the implementation.
            _Graph = new SystemPlayerGraph(id, this);
        }

        public GraphID Engine_GraphID { get { return _Graph.ID; } }

        public Graph Engine_GetGraphOrCurrent(GraphID id)
        {
            return _Graph;
        }

        public void Engine_SetVideoWindowController(GraphID id, IVideoWindowController ctl)
        {
            _PlayerImp?.intSetVideoWindowController(ctl);
        }

        public virtual void Engine_Stop()
        {
            _PlayerImp?.DestroyMediaPlayer("Engine_Stop", false);
        }

        // Pauses the player, or resumes it when paused; true when its state changed.
        public bool Engine_Pause(GraphID id)
        {
            if (_PlayerImp == null)
                return false;
            // The result comes from reading the state before and after rather than from intPause's
            // return value. Example: playing then paused gives true; if intPause leaves the state
            // as it was, the result is false.
            bool paused = _PlayerImp.IsPaused();
            _PlayerImp.intPause();
            return _PlayerImp.IsPaused() != paused;
        }

        public virtual bool Engine_IsEqualizerPossible()
        {
            return false;
        }

        public virtual string CreateScreenShot(string fname)
        {
            return null;
        }

        public virtual RecordPossibility GetRecordPossibility()
        {
            return new RecordPossibility();
        }

        public virtual int VideoWindow_GetZoom()
        {
            return 100;
        }

        public virtual void VideoWindow_SetZoom2(int v)
        {
        }

        public virtual Ratio VideoWindow_GetRatio()
        {
            return Ratio.Unknow();
        }

        public virtual void VideoWindow_SetRatio(Ratio r)
        {
        }

        public virtual ELetterBox VideoWindow_GetLetterBox()
        {
            return ELetterBox.no;
        }

        public virtual void VideoWindow_SetLetterBox(ELetterBox lb)
        {
        }

        #region ISystemPlayerImpOwner

        public IVideoSurfaceEvents ISystemPlayerImpOwner_GetVideoPanelOfPlayer()
        {
            return this;
        }

        /// <summary>
        /// Only the status is used; fromPlayer and bufferingPercent are dropped here.
        /// </summary>
        public void ISystemPlayerImpOwner_SetState(bool fromPlayer, ENetworkConnectionStatus status, int bufferingPercent)
        {
            GraphStatus.SetStatus(status);
        }

        public void ISystemPlayerImpOwner_SetErrorFromProvider(TextErrorMsg error)
        {
            GraphStatus.SetError(error);
        }

        #endregion

        #region IVideoSurfaceEvents: the player draws on its own view, so the surface only tells it is there or gone

        public void ISourceEvents_Init(VideoSurfaceWrapper surface, string debugStr)
        {
            // The surface is passed on with possibleForStartPlayStatus set to true.
            _PlayerImp?.SetSurface(surface, true, debugStr);
        }

        public void ISourceEvents_Destroy()
        {
            _PlayerImp?.OnDestroySurface();
        }

        public bool ISourceEvents_IsRecreateSurfaceEveryTime()
        {
            return false;
        }

        public void ISourceEvents_PossibleFirstFrame()
        {
        }

        #endregion

        // The graph of a system player: its media properties are the player's.
        private class SystemPlayerGraph : Graph
        {
            private readonly SystemPlayerEngineBase _Engine;

            public SystemPlayerGraph(GraphID id, SystemPlayerEngineBase engine) : base(id)
            {
                _Engine = engine;
            }

            public override void Select()
            {
            }

            public override MediaProperties GetMediaProperties(bool update)
            {
                return _Engine._PlayerImp?.intGetMediaInfo();
            }

            public override List<StreamItem> GetTracks(bool audio, out int current)
            {
                // With no implementation the result is an empty list, not null, and current stays
                // -1.
                current = -1;
                BaseUIPlayerImplementation imp = _Engine._PlayerImp;
                // Tracks are asked for with the channel stored as current for this graph's ID.
                return imp == null ? new List<StreamItem>() : imp.intGetTracks(CurrentChannelStore.UI_GetCurrent_Channel(ID), audio, out current);
            }

            // The player sets audio tracks and subtitles alike.
            public override void SetTrack(StreamItem item)
            {
                // Audio items go through SetSubtitlesTrack as well; its bool result is ignored.
                _Engine._PlayerImp?.SetSubtitlesTrack(item);
            }

            public override TimeShiftStatus GetTimeShiftStatus()
            {
                BaseUIPlayerImplementation imp = _Engine._PlayerImp;
                if (imp == null)
                    return null;
                var tss = new TimeShiftStatus();
                imp.intUpdateTimeShiftStatus(ref tss);
                // Stores the generation of the latest status read, so a later NavChangePosition
                // passes it on to intNavChangePosition.
                _TimeShiftGeneration = tss.m_Generation;
                return tss;
            }

            public override bool NavChangePosition(TimeSpan fromBeginOrOffset, bool isOffset)
            {
                BaseUIPlayerImplementation imp = _Engine._PlayerImp;
                // False when there is no implementation; otherwise the implementation's own
                // answer.
                return imp != null && imp.intNavChangePosition(fromBeginOrOffset, isOffset, _TimeShiftGeneration);
            }
        }
    }
}
