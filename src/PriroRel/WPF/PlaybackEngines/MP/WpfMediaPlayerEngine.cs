/*
 * Plays a channel URL through a WPF MediaElement behind the shared system-player engine interface.
 * WpfMediaPlayerEngine supplies its name and limits and creates a WpfMediaPlayerImp that reports
 * back to it as owner. Each Play call tears down the previous MediaElement, checks the URL, then
 * builds a new element and sets its Source. The element is attached to the native panel behind a
 * Forms stack layout once that layout has a size. MediaElement events become owner states and
 * errors; player fields are guarded by lock(this), and the static buffering end time by _Sync.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using BaseEngine;
using BaseEngine.VideoSurface;
using BaseTypes;
using CPC.Engines;
using CPC.Engines.SystemPlayers;
using PriroRel.MyViews;
using Tools;
using UIC;
using Xamarin.Forms.Platform.WPF;

using System.Windows;
using System.Windows.Controls;
using Log = CPC.Engines.Log;


namespace PriroRel.WPF.PlaybackEngines.MP
{
    class WpfMediaPlayerEngine : SystemPlayerEngineBase
    {
        public static string EngineName => PlaybackModesConsts.MediaPlayerName;


        public WpfMediaPlayerEngine(GraphID id) : base(id)
        {
            // The implementation gets this engine as its ISystemPlayerImpOwner, which receives the
            // state changes and errors it reports.
            _PlayerImp = new WpfMediaPlayerImp(this);
        }
        public override bool Engine_IsEqualizerPossible()
        {
            return false;
        }
        public override RecordPossibility GetRecordPossibility()
        {
            return new RecordPossibility();
        }
    }
    /// <summary>
    /// Reports a NullTexture surface and ignores SetSurface, because the MediaElement draws the
    /// video itself inside the stack layout.
    /// </summary>
    class WpfMediaPlayerImp : BaseUIPlayerImplementation, ICrossPlatformVideoSurface
    {
        /// <summary>
        /// Created on the first InitMediaPlayer that has a video window controller, and kept across
        /// player teardowns; the MediaElement lives in its native panel.
        /// </summary>
        private NativeStackLayout _StackLayout = null;
        /// <summary>
        /// While true, Play destroys and recreates the MediaElement for every channel; when false,
        /// it only stops the existing one through ResetPlayer.
        /// </summary>
        static bool DESTROY_EVERY_SET_CHANNEL = true;

        System.Windows.Controls.MediaElement _MediaElement = null;
        System.Windows.Controls.Canvas _Canvas = null;

        bool _Paused = false;

        IVideoSurfaceEvents _MySurfaceEvents = null;

        /// <summary>
        /// Inited means a MediaElement exists; it is null before the first Play and after
        /// DestroyMediaPlayer.
        /// </summary>
        public override bool intIsInited()
        {
            return _MediaElement != null;
        }

        /// <summary>
        /// A negative value means no volume has been set yet; otherwise the last value is reapplied
        /// to each newly created MediaElement.
        /// </summary>
        float _LastVolume = -1;

        /// <summary>
        /// Tracks whether the current MediaElement is in the panel; it is reset for each new
        /// element so the SizeChanged handler attaches it once.
        /// </summary>
        bool _bAdded;

        internal WpfMediaPlayerImp(ISystemPlayerImpOwner own) : base(own)
        {
        }
        /// <summary>
        /// Filled by SafeGetDurationHelper and reset to zero at the start of each Play.
        /// </summary>
        TimeSpan _LastDuration = TimeSpan.Zero, _LastPosition = TimeSpan.Zero;

        /// <summary>
        /// Creates the element only when none exists, under lock(this) so concurrent callers cannot
        /// build two.
        /// </summary>
        private void InitMediaPlayer()
        {
            lock (this)
            {
                if (_MediaElement == null)
                {
                    Log.WriteLine("MP.new MediaPlayer");

                    if (_VideoWindowController != null && (_StackLayout == null))
                    {
                        _StackLayout = new NativeStackLayout(false);
                        _StackLayout.SizeChanged += _StackLayout_SizeChanged;
                        this._VideoWindowController.IVideoWindowController_OnPlayerEngineConnect_AddView(_StackLayout, this);
                    }
                    _bTerminated = false;


                    _MediaElement = new System.Windows.Controls.MediaElement();
                    // Manual means playback is driven only by the Play, Pause and Stop calls in
                    // this class, rather than starting on load.
                    _MediaElement.LoadedBehavior = MediaState.Manual;
                    _MediaElement.MediaOpened += _MediaElement_MediaOpened;
                    _MediaElement.MediaEnded += _MediaElement_MediaEnded;
                    _MediaElement.MediaFailed += _MediaElement_MediaFailed;
                    _MediaElement.MouseDown += _MediaElement_PointerPressed;

                    _MediaElement.BufferingStarted += _MediaElement_BufferingStarted;
                    _MediaElement.BufferingEnded += _MediaElement_BufferingEnded;
                    _bAdded = false;
                    // Restores a volume set before this element existed, since SetVolume on a
                    // missing element only stores the value.
                    if (_LastVolume >= 0)
                        _MediaElement.Volume = _LastVolume;

                    // If the layout already has a width, another SizeChanged may not arrive, so
                    // the handler is called directly to attach the new element; it ignores sender
                    // and args.
                    if (_StackLayout != null && _StackLayout.Width > 0)
                    {
                        _StackLayout_SizeChanged(null, null);
                    }

                }
            }
        }

        private void _MediaElement_PointerPressed(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Leaves the mouse press unhandled so it keeps routing to parent elements.
            e.Handled = false;
        }

        /// <summary>
        /// Converts pixel values to device-independent units, then sets the size and the
        /// Canvas.Left/Top attached properties; it does nothing before the element exists.
        /// </summary>
        public void MyLayout2(VideoSurfaceLayoutParams p)
        {
            if (_MediaElement != null)
            {
                _MediaElement.Width = DisplayState.PixelsToDip(p.WidthPx);
                _MediaElement.Height = DisplayState.PixelsToDip(p.HeightPx);

                System.Windows.Controls.Canvas.SetLeft(_MediaElement, DisplayState.PixelsToDip(p.LeftPx));
                System.Windows.Controls.Canvas.SetTop(_MediaElement, DisplayState.PixelsToDip(p.TopPx));
            }
        }

        #region ICrossPlatformVideoSurface

        public void SetGraphID(GraphID graphID)
        {
        }

        public void SetMySurfaceEventsReceiver(IVideoSurfaceEvents receiver)
        {
            _MySurfaceEvents = receiver;
        }

        public IVideoSurfaceEvents GetMySurfaceEventsReceiver()
        {
            return _MySurfaceEvents;
        }

        public void BeforeDestroy()
        {
        }

        public VideoSurfaceWrapper ResendOfSurface()
        {
            return null;
        }

        public EVideoSurfaceType GetSurfaceType()
        {
            return EVideoSurfaceType.NullTexture;
        }

        #endregion


        private void _MediaElement_MediaEnded(object sender, RoutedEventArgs e)
        {
        }

        private void _MediaElement_MediaFailed(object sender, ExceptionRoutedEventArgs e)
        {
            // Maps Media Foundation error codes found in the exception message to outcomes.
            // Unsupported source, decode errors and encrypted content become
            // ErrTvCodecIsNotSupported; network errors become a localized message; any other
            // message is passed on as text. A missing exception or message gives a fixed error
            // text.
            if (e.ErrorException != null)
            {
                if (e.ErrorException.Message != null)
                {
                    if (e.ErrorException.Message.IndexOf("MF_MEDIA_ENGINE_ERR_SRC_NOT_SUPPORTED") >= 0 || e.ErrorException.Message.IndexOf("MF_MEDIA_ENGINE_ERR_DECODE") >= 0)
                    {
                        SystemPlayerImpOwner.ISystemPlayerImpOwner_SetState(false, BaseEngine.ENetworkConnectionStatus.ErrTvCodecIsNotSupported, 0);
                        return;
                    }
                    if (e.ErrorException.Message.IndexOf("MF_MEDIA_ENGINE_ERR_NETWORK") >= 0)
                    {
                        SystemPlayerImpOwner.ISystemPlayerImpOwner_SetErrorFromProvider(new TextErrorMsg(CPC.Loc.g.GetString("Network error")));
                        return;
                    }
                    if (e.ErrorException.Message.IndexOf("MF_MEDIA_ENGINE_ERR_ENCRYPTED") >= 0)
                    {
                        SystemPlayerImpOwner.ISystemPlayerImpOwner_SetState(false, BaseEngine.ENetworkConnectionStatus.ErrTvCodecIsNotSupported, 0);
                        return;
                    }
                    SystemPlayerImpOwner.ISystemPlayerImpOwner_SetErrorFromProvider(new TextErrorMsg(e.ErrorException.Message));
                    return;
                }
            }
            SystemPlayerImpOwner.ISystemPlayerImpOwner_SetErrorFromProvider(new TextErrorMsg("Error! NULL"));
        }

        private void _MediaElement_MediaOpened(object sender, RoutedEventArgs e)
        {

            // Once the media opens, reports the stream's natural size together with the ratio
            // chosen in Play.
            EngineEvents.RaiseVideoSize(GraphID.Current(), _MediaElement.NaturalVideoWidth, _MediaElement.NaturalVideoHeight, _AutoRatio, false);
        }
        /// <summary>
        /// Called by the layout's SizeChanged event, or directly from InitMediaPlayer with null
        /// arguments.
        /// </summary>
        private void _StackLayout_SizeChanged(object sender, EventArgs e)
        {
            // Get the native control for manipulation 
            Panel panel = (Panel)Xamarin.Forms.Platform.WPF.Platform.GetRenderer(_StackLayout).GetNativeElement();

            // _bAdded makes this run once per MediaElement, even though the layout can resize many
            // times.
            if (_MediaElement != null && (!_bAdded))
            {
                _MediaElement.HorizontalAlignment = HorizontalAlignment.Stretch;
                _MediaElement.VerticalAlignment = VerticalAlignment.Stretch;

                _Canvas = new Canvas();
                panel.Children.Add(_MediaElement);
                _bAdded = true;
                // Playback is announced as initialized only after the element is in the visual
                // tree.
                EngineEvents.AsyncRaiseAfterInitPlayback(GraphID.Current());

            }

        }
        /// <summary>
        /// The Uri constructor throws for a string it cannot parse; Play catches that and reports
        /// it as an unsupported format.
        /// </summary>
        private void PlayUrl(string url)
        {
            _MediaElement.Source = (new Uri(url));
        }

        protected void BeforeNewSetChannel()
        {
            lock (this)
            {
                // Stops under the same lock that creation and teardown use.
                if (_MediaElement != null) _MediaElement.Stop();
            }
        }



        /// <summary>
        /// Stops and detaches the current MediaElement and disconnects the video window controller;
        /// the stack layout itself is kept for reuse.
        /// </summary>
        public override void DestroyMediaPlayer(string debugSource, bool forRestart)
        {
            Log.WriteLine("MP.DestroyMediaPlayer - " + debugSource);
            lock (this)
            {
                // Play passes forRestart true, so when nothing has been created yet there is
                // nothing to tear down and the controller stays connected.
                if (_MediaElement == null && forRestart)
                {
                    return;
                }
                _bTerminated = true;
                // ResetPlayer takes lock(this) again, which works because Monitor locks are
                // reentrant on the same thread.
                ResetPlayer();
                Log.g_EngineLog.WriteLine("MP.RCB");

                // With forRestart false this runs even without a MediaElement, so an explicit
                // destroy always disconnects the controller.
                if (_VideoWindowController != null) { this._VideoWindowController.IVideoWindowController_OnPlayerEngineDisconnect(); }

                if (_MediaElement == null) return;
                Log.g_EngineLog.WriteLineNoEOF("MP.Dispose MediaPlayer ");
                // Handlers are detached so events from the old element cannot change the state of
                // the next channel.
                _MediaElement.MediaOpened -= _MediaElement_MediaOpened;
                _MediaElement.MediaFailed -= _MediaElement_MediaFailed;
                _MediaElement.MediaEnded -= _MediaElement_MediaEnded;



                _MediaElement.BufferingStarted -= _MediaElement_BufferingStarted;
                _MediaElement.BufferingEnded -= _MediaElement_BufferingEnded;
                try
                {
                    Log.Write("MP.1" + (_MediaElement == null ? "0" : "1"));

                    try
                    {
                        // Each step has its own try, so a failing Stop still lets the element be
                        // removed from the panel and released.
                        MyStop();
                        Log.Write(" a+"+(_MediaElement == null ? "0" : "1"));

                    }
                    catch (Exception xc) { Log.WriteLine("MP.Crash in MediaPlayer.Stop " + xc.Message); }
                    Log.Write(" b" + (_MediaElement == null ? "0" : "1"));

                    try
                    {

                        // Get the native control for manipulation 
                        if (_StackLayout != null)
                        {
                            // The renderer can be missing once the layout has left the visual
                            // tree, hence the null checks before removing the element.
                            Panel p = (Panel)Xamarin.Forms.Platform.WPF.Platform.GetRenderer(_StackLayout)?.GetNativeElement();
                            if (p != null)
                            {
                                p.Children.Remove(_MediaElement);
                            }
                        }
                    }
                    catch (Exception exx)
                    {
                        Log.WriteLine("MP.Crash in MediaPlayer.Dispose " + exx.Message);
                    }
                    Log.Write("MP.2");

                    // Clearing the field makes intIsInited false and lets the next InitMediaPlayer
                    // build a fresh element.
                    _MediaElement = null;
                }
                catch
                {
                    Log.WriteLine("MP.?");
                }
            }
            Log.Write("MP.OK\r\n");

        }
        /// <summary>
        /// A static lock object shared by all instances, guarding the static buffering end time.
        /// </summary>
        static object _Sync = 10;
        static DateTime _EndBufferingTime = DateTime.MinValue;

        private void _MediaElement_BufferingEnded(object sender, RoutedEventArgs e)
        {
            // MediaElement buffering events become Ready and Buffering states on the owner.
            SystemPlayerImpOwner.ISystemPlayerImpOwner_SetState(true, BaseEngine.ENetworkConnectionStatus.Ready, 0);
        }

        private void _MediaElement_BufferingStarted(object sender, RoutedEventArgs e)
        {
            SystemPlayerImpOwner.ISystemPlayerImpOwner_SetState(true, BaseEngine.ENetworkConnectionStatus.Buffering, 0);
        }

        private void ResetPlayer()
        {
            Log.WriteLine("MP.ResetPlayer");
            // The terminated flag is set before the lock is taken.
            _bTerminated = true;
            lock (this)
            {
                if (_MediaElement != null)
                {
                    try
                    {
                        MyStop();
                        Log.WriteLine("MP.After stop");
                    }
                    catch (Exception exx)
                    {
                        Log.WriteLine("MP.Crash in MediaPlayer.Stop " + exx.Message);
                    }
                }

            }
        }


        internal void OnBufferingBegin()
        {
            lock (_Sync)
            {
                // MinValue marks buffering as in progress; OnBufferingEnd replaces it with the UTC
                // end time.
                _EndBufferingTime = DateTime.MinValue;
                SystemPlayerImpOwner.ISystemPlayerImpOwner_SetState(true, BaseEngine.ENetworkConnectionStatus.Buffering, 0);
            }
        }

        internal static void OnBufferingEnd()
        {
            lock (_Sync)
            {
                _EndBufferingTime = DateTime.UtcNow;
            }
        }

        public override void MPStop()
        {
            // MyStop does not check for null itself, so callers guard it.
            if (_MediaElement != null)
                MyStop();

        }
        void MyStop()
        {
            try
            {
                // Exceptions from Stop are logged and swallowed so teardown can go on.
                _MediaElement.Stop();

            }
            catch (Exception ex)
            {
                Log.WriteLine("MPStop " + ex.Message);
            }
        }
        public override void DoMute(bool mute)
        {
        }
        /// <summary>
        /// _Paused is set even when Pause throws, so IsPaused follows the requested state.
        /// </summary>
        public override void DoPause()
        {
            if (intIsInited())
            {
                try
                {
                    _MediaElement.Pause();
                }
                catch (Exception ex)
                {
                    Log.WriteLine("DoPause " + ex.Message);
                }
                _Paused = true;
            }
        }
        public override void DoPlay()
        {
            if (intIsInited())
            {
                try
                {
                    _MediaElement.Play();
                }
                catch (Exception ex)
                {
                    Log.WriteLine("DoPlay " + ex.Message);
                }
                _Paused = false;
            }
        }
        /// <summary>
        /// Toggles pause and returns the new state: a playing element is paused and true is
        /// returned, and a paused one resumes with false returned. Without an element the state is
        /// left alone and false is returned.
        /// </summary>
        public override bool intPause()
        {
            if (intIsInited())
            {
                try
                {
                    if (_Paused)
                    {
                        _MediaElement.Play();
                    }
                    else
                    {
                        _MediaElement.Pause();
                    }
                }
                catch (Exception ex)
                {
                    Log.WriteLine("Pause " + _Paused.ToString() + " " + ex.Message);
                }
                _Paused = !_Paused;
                return _Paused;
            }
            return false;
        }

        public override bool IsPaused()
        {
            return _Paused;
        }
        public override bool Play(PlayParams p)
        {
            // Tears down before each channel; forRestart true skips the teardown when no element
            // has been created yet.
            if (DESTROY_EVERY_SET_CHANNEL)
                DestroyMediaPlayer("Play", true);
            else
                ResetPlayer();
            // Read for each channel, so a changed forced ratio applies to the next MediaOpened
            // size report.
            _AutoRatio = CpcEnginesCustomManager.Current.GetForceRatio();

            _Paused = false;


            {
                _LastDuration = TimeSpan.Zero;
                _LastPosition = TimeSpan.Zero;
            }

            string Url = p.GetFixedUrl();
            // The readability check runs before the empty check. The delayed-URL marker counts as
            // success with Starting state, because the real URL comes later; any other unreadable
            // URL fails with ErrAll.
            if (!Channel.IsReadableUrl(Url))
            {
                if (Channel.CHANNEL_DELAYED_URL == Url)
                {
                    SystemPlayerImpOwner.ISystemPlayerImpOwner_SetState(true, ENetworkConnectionStatus.Starting, 0);
                    return true;
                }

                SystemPlayerImpOwner.ISystemPlayerImpOwner_SetState(true, ENetworkConnectionStatus.ErrAll, 0);
                return false;
            }
            if (string.IsNullOrEmpty(Url))
            {
                SystemPlayerImpOwner.ISystemPlayerImpOwner_SetState(true, ENetworkConnectionStatus.Empty, 0);
                return true;
            }
            SystemPlayerImpOwner.ISystemPlayerImpOwner_SetState(true, ENetworkConnectionStatus.Opening, 0);
            // Start time of this channel, later reported as m_UtcEngineStartTime in the time-shift
            // status.
            _LastSetChannelTime = DateTime.UtcNow;

            try
            {
                InitMediaPlayer();
            }
            catch (Exception x)
            {
                // An init failure is reported to the owner as an unsupported format, and Play
                // still goes on to set the source.
                Log.WriteLine("MP.Init Error: " + x.Message);
                SystemPlayerImpOwner.ISystemPlayerImpOwner_SetErrorFromProvider(new TextErrorMsg(CPC.Loc.g.GetString("Format not supported")));
            }
            Log.WriteLine("MP.SetDataSource");
            try
            {
                if (MyUrl.IsLocalFile(Url) && Url.Length >= 8 && Url.Substring(0, 7) == "file://")
                {
                    Url = Url.Substring(7);
                }
                PlayUrl(Url);
            }
            catch (Exception x)
            {
                Log.WriteLine("MP.SetDataSource Error: " + x.Message);
                SystemPlayerImpOwner.ISystemPlayerImpOwner_SetErrorFromProvider(new TextErrorMsg(CPC.Loc.g.GetString("Format not supported")));
            }
            // Returns true even when errors were reported through the owner; only an unreadable,
            // non-delayed URL returns false.
            return true;
        }

        public override void SetSurface(VideoSurfaceWrapper s, bool possibleForStartPlayStatus, string debugStr)
        {
        }

        /// <summary>
        /// Only removes the stack layout from the video window controller; the MediaElement is left
        /// as it is.
        /// </summary>
        public override void OnDestroySurface()
        {
            lock (this)
            {
                if (_VideoWindowController != null) { this._VideoWindowController.IVideoWindowController_OnPlayerEngineDisconnect_RemoveView(_StackLayout); }
            }

        }

        public override void SetVolume(float volumeLog, float volumeLine)
        {
            // The logarithmic volume is used. It is stored first so an element created later
            // starts at this level.
            float v = volumeLog;
            _LastVolume = v;
            if (intIsInited())
            {
                if (Log.g_EngineLog.IsLogEnabled)
                {
                    Log.WriteLine("MP.SetVolume " + v);
                }
                _MediaElement.Volume = v;
            }
        }

        public override IEqualizerImplementation GetOrCreaeteEqualizer(bool force, out bool isPossibleNow)
        {
            isPossibleNow = false;
            return null;
        }
        public override MediaProperties intGetMediaInfo()
        {
            MediaProperties mp = new MediaProperties();
            if (intIsInited())
            {
                mp.m_Width = _MediaElement.NaturalVideoWidth;
                mp.m_Height = _MediaElement.NaturalVideoHeight;
                // At most one audio stream is reported, since only HasAudio is available.
                mp.m_AudioStreams = (_MediaElement.HasAudio) ? 1 : 0;
            }
            return mp;
        }

        /// <summary>
        /// No track list comes from this player: the result is an empty list with current set to
        /// -1.
        /// </summary>
        public override List<StreamItem> intGetTracks( Channel ch, bool needAudio,  out int current)
        {
            current = -1;
            List<StreamItem> l = new List<StreamItem>();
            if (needAudio == false) return l;
            return l;
        }
        public override bool SetSubtitlesTrack(StreamItem item)
        {
            return true;
        }
        /// <summary>
        /// The status object is filled in place through its fields; the ref itself is not
        /// reassigned.
        /// </summary>
        public override void intUpdateTimeShiftStatus(ref TimeShiftStatus tss)
        {
            intUpdateTimeShiftStatus2(tss);
        }

        /// <summary>
        /// When NaturalDuration has no time span, as before the media opens, the duration becomes
        /// -1 seconds. An exception leaves the duration at zero and the previous position
        /// unchanged.
        /// </summary>
        void SafeGetDurationHelper(ManualResetEvent ev)
        {
            TimeSpan duration = TimeSpan.Zero;
            try
            {
                duration = _MediaElement.NaturalDuration.HasTimeSpan ? _MediaElement.NaturalDuration.TimeSpan : TimeSpan.MaxValue;
                _LastPosition = _MediaElement.Position;
            }
            catch (Exception)
            {
            }
            if (duration == TimeSpan.MaxValue)
                duration = TimeSpan.FromSeconds(-1);

            _LastDuration = duration;
            // The event is set only for callers that wait on it; SafeGetDuration passes null.
            if (ev != null) ev.Set();
        }

        TimeSpan SafeGetDuration(out TimeSpan position)
        {
            // Runs the helper synchronously and returns the values it cached.
            SafeGetDurationHelper(null);
            position = _LastPosition;
            return _LastDuration;
        }

        public void intUpdateTimeShiftStatus2(TimeShiftStatus tss)
        {
            if (tss == null) return;
            try
            {
                // The type stays UnknownLive on every path; only the time window changes.
                tss.m_Type = EPlaybackType.UnknownLive;
                if (intIsInited())
                {
                   

                    {
                        try
                        {
                            TimeSpan Pos;
                            TimeSpan md = SafeGetDuration(out Pos);

                            double dmd = md.TotalMilliseconds;
                            // Only a positive duration fills the window: with position 30 s and
                            // duration 120 s at time T, begin is T minus 30 s and end is T plus 90
                            // s. A duration of zero or -1 s leaves the window untouched.
                            if (md > TimeSpan.Zero)
                            {
                                double dPos = Pos.TotalMilliseconds;
                                if (dPos < 0.0) dPos = 0;
                                tss.m_UtcEngineStartTime = _LastSetChannelTime;
                                tss.m_UtcViewTime = DateTime.UtcNow;
                                tss.m_UtcBeginTime = tss.m_UtcViewTime - TimeSpan.FromMilliseconds(dPos);
                                tss.m_UtcEndTime = tss.m_UtcBeginTime + TimeSpan.FromMilliseconds(dmd);
                                tss.m_BufferUsedPercent = 100;
                            }
                            else
                            {
                                tss.m_Type = EPlaybackType.UnknownLive;
                            }
                        }
                        catch (Exception)
                        {
                        }

                    }
                }
            }
            catch (Exception xc)
            {
                Log.WriteLine("MP::Engine_UpdateTimeShiftStatus crash! " + xc.ToString());
            }
        }
        /// <summary>
        /// Pauses a playing element around the seek and resumes it afterwards; a paused element
        /// stays paused.
        /// </summary>
        public override bool intNavChangePosition(TimeSpan seconds, bool isOffset, int generation)
        {
            if (intIsInited())
            {
                try
                {
                    if (!_Paused)
                    {

                        _MediaElement.Pause();

                    }

                    // With isOffset the value is added to the current position, e.g. 10 s plus 5 s
                    // gives 15 s; otherwise it is an absolute position.
                    _MediaElement.Position = isOffset ? _MediaElement.Position + seconds : seconds;
                    if (!_Paused)
                    {

                        _MediaElement.Play();

                    }
                }
                catch (Exception ex)
                {
                    Log.WriteLine("MP.Engine_NavChangePosition Error " + ex.Message);

                }

            }
            // Returns false whether or not the seek happened.
            return false;

        }
        internal void UpdateVideoResolution(int width, int height)
        {
            // Passes -1 as the ratio together with the new resolution.
            OnRatio(width, height, -1f, false);
        }
    }
}
