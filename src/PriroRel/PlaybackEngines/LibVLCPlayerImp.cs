/*
 * Drives a LibVLC MediaPlayer for one engine. Play checks the URL, posts state changes on
 * background tasks, creates the MediaPlayer on the owner's core if needed, then loads and starts a
 * Media. LibVLC callbacks (Playing, Buffering, EncounteredError, Vout, EndReached, VolumeChanged)
 * feed connection state, zoom, resolution and volume back to the owner and the video window
 * controller. Zoom, ratio, volume and mute live in fields so they can be reapplied to a new player
 * or video output. DestroyMediaPlayer stops playback outside the instance lock, then unhooks,
 * resets and disposes the player under it.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BaseEngine;
using BaseEngine.VideoSurface;
using BaseTypes;
using CPC.Customization;
using CPC.Engines;
using CPC.Engines.Settings;
using CPC.Engines.SystemPlayers;
using CPC.Loc;
using static CPC.PlatformDepended;
using LibVLCSharp.Shared;
using LibVLCSharp.Shared.Structures;
using UIC;
using UIC.AppWindows;
using UIC.Managers;

namespace PriroRel.PlaybackEngines
{
	/// <summary>
	/// Reads its LibVLC core from the owning LibVLCEngine on every access, so it has to be owned by
	/// one.
	/// </summary>
	class LibVLCPlayerImp : BaseUIPlayerImplementation
	{
		LibVLCSharp.Shared.MediaPlayer _MediaPlayer;

		bool _Paused = false;

		/// <summary>
		/// Set once a positive width has gone through UpdateVideoResolution; Play clears it, so the
		/// resolution is pushed once per Play.
		/// </summary>
		bool _bStillNoOnVideoChange = false;
		/// <summary>
		/// Network URL of the current media; null for local paths and before any media is loaded.
		/// </summary>
		private String _DownloadUrl;
		/// <summary>
		/// Kept so TryReopenLastChannel can replay it and OnPrepared can pick tracks from its
		/// channel.
		/// </summary>
		PlayParams _LastPlayParams;
		internal MediaPlayer MediaPlayer => _MediaPlayer;
		/// <summary>
		/// Yields null until the engine's core has been created.
		/// </summary>
		LibVLCSharp.Shared.LibVLC _LibVLC => (base.SystemPlayerImpOwner as LibVLCEngine)._LibVLC;

		/// <summary>
		/// Mute requested at graph level, kept apart from the stored volume so that unmuting
		/// restores _LastVolumeLine.
		/// </summary>
		bool _MuteGraphLevel = false;
		int _LastZoom;
		Ratio _LastRatio;
		/// <summary>
		/// Initialised only means a MediaPlayer exists, not that media is loaded.
		/// </summary>
		public override bool intIsInited()
		{
			return _MediaPlayer != null;
		}

		internal LibVLCPlayerImp(ISystemPlayerImpOwner own) :
			base(own)
		{
		}

		public void OnInitFromNativeRenderer(string[] vlcparams)
		{
			(SystemPlayerImpOwner as LibVLCEngine).OnInitFromNativeRenderer(vlcparams);
		}

		/// <summary>
		/// Creates the player once under the instance lock and wires its events, settings and
		/// window. If a player already exists, or the core is missing, it only clears _bTerminated
		/// and asks the controller to recreate its surface.
		/// </summary>
		void InitMediaPlayer()
		{
			lock (this)
			{
				if (_MediaPlayer == null && _LibVLC != null)
				{
					Log.WriteLine("VLC.new");

					_MediaPlayer = new MediaPlayer(_LibVLC);

					_MediaPlayer.Playing += _MediaPlayer_Playing;
					_MediaPlayer.Buffering += _MediaPlayer_Buffering;
					// Network caching is taken from the buffering setting, in milliseconds.
					_MediaPlayer.NetworkCaching = (uint)EnginesSettings.BufferingMS;
					_MediaPlayer.EncounteredError += _MediaPlayer_EncounteredError;
					_MediaPlayer.Vout += _MediaPlayer_Vout;
					_MediaPlayer.EndReached += _MediaPlayer_EndReached;
					_MediaPlayer.VolumeChanged += _MediaPlayer_VolumeChanged;
					VideoColorsController.ColorParameter bcps = VideoColorsController.GetBrightnessColorParameter();
					if (bcps != null)
					{
						// Unsubscribed again in DestroyMediaPlayer.
						bcps.OnChanged += OnBrightnessChanged;
					}
					_MediaPlayer.EnableHardwareDecoding = EnginesSettings.LibVlc.bUseHardware;
					if (!string.IsNullOrEmpty(EnginesSettings.LibVlc.AudioDevice))
					{
						_MediaPlayer.SetOutputDevice(EnginesSettings.LibVlc.AudioDevice);
					}
					// A failure to get the window handle is logged and does not stop player
					// creation.
					try
					{
						SetWindowHandle();
					}
					catch (Exception ex)
					{
						Log.WriteLine("VLC.Window handle Error: " + ex.Message);
					}
					// Cleared so OnPrepared and the volume task act on callbacks again.
					_bTerminated = false;
					if (_VideoWindowController != null)
					{
						_VideoWindowController.IVideoWindowController_OnPlayerEngineConnect(
							EVideoSurfaceType.VLC,
							SystemPlayerImpOwner.ISystemPlayerImpOwner_GetVideoPanelOfPlayer());
					}
				}
				else
				{
					_bTerminated = false;
					if (_VideoWindowController != null)
					{
						_VideoWindowController.IVideoWindowController_RequestRecreateOfSurface();
					}
				}
			}
		}

		// WPF: the window libvlc draws into
		void SetWindowHandle()
		{
			// LibVLC renders into the native handle of the application's TV window.
			System.Windows.Interop.WindowInteropHelper helper = new System.Windows.Interop.WindowInteropHelper(PriroRel.WPF.App.g_TvWindowOrNull);
			_MediaPlayer.Hwnd = helper.Handle;
		}

		public override void intSetVideoWindowController(IVideoWindowController ipi)
		{
			// Only the first non-null controller is told about the connection; replacing or
			// clearing it just stores the new value.
			if (_VideoWindowController == null && ipi != null)
			{
				_VideoWindowController = ipi;
				_VideoWindowController.IVideoWindowController_OnPlayerEngineConnect(
							EVideoSurfaceType.VLC,
							SystemPlayerImpOwner.ISystemPlayerImpOwner_GetVideoPanelOfPlayer());
			}
			else
				_VideoWindowController = ipi;
		}

		void OnBrightnessChanged()
		{
		}
		void OnContrastChanged()
		{
			// VideoColorsController converts the stored option into the float value passed to
			// LibVLC.
			_MediaPlayer.SetAdjustFloat(VideoAdjustOption.Contrast, VideoColorsController.ToFloat(CpcEnginesOptions.Contrast));
		}
		void OnSaturationChanged()
		{
			_MediaPlayer.SetAdjustFloat(VideoAdjustOption.Saturation, VideoColorsController.ToFloat(CpcEnginesOptions.Saturation));
		}
		void OnHueChanged()
		{
			_MediaPlayer.SetAdjustFloat(VideoAdjustOption.Hue, VideoColorsController.ToFloat(CpcEnginesOptions.Hue));
		}

		private void _MediaPlayer_EndReached(object sender, EventArgs e)
		{
			// LibVLC raises events on its own thread, so the end-of-playback notice is marshalled
			// to the UI.
			Sync.UIRunAsync(() =>
			{
				StaticEngineEvents.DoPlaybackFinished(BaseEngine.GraphID.MediaPlayerGraphID());
			});
		}

		private void _MediaPlayer_Vout(object sender, MediaPlayerVoutEventArgs e)
		{
			// Each new video output gets the remembered zoom reapplied.
			VideoWindow_SetZoom2(_LastZoom);
		}

		private void _MediaPlayer_EncounteredError(object sender, EventArgs e)
		{
			// Errors are reported both as a connection state and as a localized message.
			SystemPlayerImpOwner.ISystemPlayerImpOwner_SetState(true, ENetworkConnectionStatus.FastError, 0);
			SystemPlayerImpOwner.ISystemPlayerImpOwner_SetErrorFromProvider(new TextErrorMsg(g.GetString("Playback error")));
		}

		private void _MediaPlayer_Playing(object sender, EventArgs e)
		{
			// Zoom, ratio and the Ready state come first; then OnPrepared selects tracks and
			// reports the size.
			OnPlayStatus();
			OnPrepared();
		}

		float _LastVolumeLog = 1.0f;
		float _LastVolumeLine = 1.0f;
		readonly object _VolumeLock = new object();
		public override void DestroyMediaPlayer(string debugSource, bool forRecreate)
		{
			Log.WriteLine("VLC.DestroyMediaPlayer - " + debugSource);
			MPStop(); // not under the lock: libvlc's stop waits for the event handlers, and OnPrepared takes it
			lock (this)
			{
				// A recreate with no player has nothing to tear down, so it returns before
				// unhooking or marking the player terminated.
				if (forRecreate && _MediaPlayer == null)
					return;
				VideoColorsController.ColorParameter bcps = VideoColorsController.GetBrightnessColorParameter();
				if (bcps != null)
				{
					bcps.OnChanged -= OnBrightnessChanged;
				}
				// Set first so OnPrepared and the volume task do nothing while the player is torn
				// down.
				_bTerminated = true;
				ResetPlayer();
				Log.g_EngineLog.WriteLine("VLC.RCB");
				if (_VideoWindowController != null)
				{
					_VideoWindowController.IVideoWindowController_OnPlayerEngineDisconnect();
				}
				if (_MediaPlayer != null)
				{
					Log.g_EngineLog.WriteLineNoEOF("VLC.Dispose MediaPlayer ");
					try
					{
						lock (_VolumeLock)
							_MediaPlayer.Dispose();
					}
					catch (Exception ex)
					{
						Log.WriteLine("VLC.Crash in MediaPlayer.Dispose " + ex.Message);
					}
					Log.Write("VLC.4");
					// Clearing the field makes intIsInited false and lets InitMediaPlayer build a
					// fresh player on the next Play.
					_MediaPlayer = null;
				}
			}
			Log.Write("VLC.OK\r\n");
		}

		void ResetPlayer()
		{
			Log.WriteLine("VLC.ResetPlayer");
			// Callbacks from the stopping media are then ignored; InitMediaPlayer clears the flag
			// again.
			_bTerminated = true;
			MPStop();
		}

		private void _MediaPlayer_Buffering(object sender, MediaPlayerBufferingEventArgs e)
		{
			// Cache is a percentage: exactly 100 means Ready, and anything else reports Buffering
			// with the truncated value, so 57.8 gives 57.
			if ((int)e.Cache == 100)
			{
				SystemPlayerImpOwner.ISystemPlayerImpOwner_SetState(true, ENetworkConnectionStatus.Ready, 0);
			}
			else
			{
				SystemPlayerImpOwner.ISystemPlayerImpOwner_SetState(true, ENetworkConnectionStatus.Buffering, (int)e.Cache);
			}
		}

		public override void MPStop()
		{
			if (_MediaPlayer == null)
				return;
			try
			{
				// Stop failures are logged and swallowed so destroy and reset go on.
				_MediaPlayer.Stop();
			}
			catch (Exception ex)
			{
				Log.WriteLine("MPStop " + ex.Message);
			}
		}

		public override void DoMute(bool mute)
		{
			// Only a real change reapplies volume; SetVolume reads the stored levels, so muting
			// does not lose them.
			if (_MuteGraphLevel != mute)
			{
				_MuteGraphLevel = mute;
				SetVolume(_LastVolumeLog, _LastVolumeLine);
			}
		}
		/// <summary>
		/// LibVLC's Pause toggles, so DoPause and DoPlay check _Paused first and a repeated call
		/// changes nothing.
		/// </summary>
		public override void DoPause()
		{
			if (!_Paused)
				intPause();
		}
		public override void DoPlay()
		{
			if (_Paused)
				intPause();
		}

		/// <summary>
		/// _Paused flips even if Pause threw; returns the new paused state, or false when there is
		/// no player or it cannot pause.
		/// </summary>
		public override bool intPause()
		{
			if (intIsInited() && _MediaPlayer.CanPause)
			{
				try
				{
					_MediaPlayer.Pause();
				}
				catch (Exception ex)
				{
					Log.WriteLine("Pause " + _Paused + " " + ex.Message);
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
		internal void TryReopenLastChannel()
		{
			if (_LastPlayParams != null)
			{
				Play(_LastPlayParams);
			}
		}
		/// <summary>
		/// Resets the old player and records the params and the channel's zoom and ratio, then
		/// sorts the URL. A delayed URL reports MissingRequest and returns true, and an unreadable
		/// one reports UnsupportedContent and returns false. Otherwise it reports Preparing,
		/// creates the player if needed and loads the media. States are posted through Task.Run.
		/// </summary>
		public override bool Play(PlayParams p)
		{
			ResetPlayer();
			_AutoRatio = CpcEnginesCustomManager.Current.GetForceRatio();
			_bStillNoOnVideoChange = false;
			_Paused = false;
			_LastPlayParams = p;
			_DownloadUrl = null;
			if (_LastPlayParams.Channel != null)
			{
				_LastZoom = _LastPlayParams.Channel.m_Zoom;
				_LastRatio = _LastPlayParams.Channel.m_Ratio;
			}
			else
			{
				SetDefaultChannelParams();
			}

			String fixedUrl = p.GetFixedUrl();
			if (!Channel.IsReadableUrl(fixedUrl))
			{
				if (Channel.CHANNEL_DELAYED_URL == fixedUrl)
				{
					Task.Run(
						() =>
						{
							SystemPlayerImpOwner.ISystemPlayerImpOwner_SetState(true, ENetworkConnectionStatus.MissingRequest, 0);
						});
					return true;
				}
				Task.Run(
		() =>
		{
			SystemPlayerImpOwner.ISystemPlayerImpOwner_SetState(true, ENetworkConnectionStatus.UnsupportedContent, 0);
		});

				return false;
			}
			// Reached only by URLs that passed IsReadableUrl; an empty one reports Ok and loads
			// nothing.
			if (String.IsNullOrEmpty(fixedUrl))
			{
				Task.Run(
	() =>
	{
		SystemPlayerImpOwner.ISystemPlayerImpOwner_SetState(true, ENetworkConnectionStatus.Ok, 0);
	});

				return true;
			}

			Task.Run(
() =>
{
	SystemPlayerImpOwner.ISystemPlayerImpOwner_SetState(true, ENetworkConnectionStatus.Preparing, 0);
});


			_LastSetChannelTime = DateTime.UtcNow;
			try
			{
				// An init failure is logged and reported; the load step below still runs and
				// reports its own error if no player exists.
				InitMediaPlayer();
			}
			catch (Exception ex)
			{
				Log.WriteLine("VLC.Init Error: " + ex.Message);
				Task.Run(
				() =>
				{
					SystemPlayerImpOwner.ISystemPlayerImpOwner_SetErrorFromProvider(new TextErrorMsg(g.GetString("Format not supported")));
				});
			}

			if (_LibVLC != null)
			{
				try
				{
					String url = fixedUrl;
					// Strictly local paths open as files; anything else is a network location and
					// becomes the download URL.
					FromType fromType = Tools.MyUrl.IsLocalStrict(url) ? FromType.FromPath : FromType.FromLocation;
					_DownloadUrl = (fromType == FromType.FromLocation) ? url : null;
					var md = new Media(_LibVLC, url, fromType);
					// The start offset is in whole seconds, so 95.7 s becomes :start-time=95.
					if (p.FileStartPosition.Ticks != 0)
						md.AddOption(":start-time=" + ((int)p.FileStartPosition.TotalSeconds).ToString());

					if (!string.IsNullOrEmpty(p.UserAgent))
						md.AddOption(string.Format(":http-user-agent={0}", p.UserAgent));
					_MediaPlayer.Media = md;
					md.Dispose(); // the player keeps the media it was given
					_MediaPlayer.Play();
					// Volume and mute are reapplied because the player may have just been created.
					SetVolume(_LastVolumeLog, _LastVolumeLine);
					_MediaPlayer.EnableMouseInput = false;
					_MediaPlayer.EnableKeyInput = false;
				}
				catch (Exception ex)
				{
					Log.WriteLine("VLC.SetDataSource Error: " + ex.Message);
					SystemPlayerImpOwner.ISystemPlayerImpOwner_SetErrorFromProvider(new TextErrorMsg(g.GetString("Format not supported")));
				}
			}
			// Returns true even after a load error, which goes to the owner instead.
			return true;
		}

		public override void SetSurface(VideoSurfaceWrapper s, bool possibleForStartPlayStatus, string debugStr)
		{
		}

		public override void OnDestroySurface()
		{
			lock (this)
			{
				if (_VideoWindowController != null)
				{
					_VideoWindowController.IVideoWindowController_OnPlayerEngineDisconnect();
				}

			}
		}

		/// <summary>
		/// Levels are stored even without a player so the next Play applies them; the volume sent
		/// is the linear level times 100, so 0.45 gives 45, or 0 while muted.
		/// </summary>
		public override void SetVolume(float volumeLog, float volumeLine)
		{
			_LastVolumeLine = volumeLine;
			_LastVolumeLog = volumeLog;
			if (intIsInited())
			{
				if (CPC.Engines.Log.g_EngineLog != null && CPC.Engines.Log.g_EngineLog.IsLogEnabled)
				{
					CPC.Engines.Log.WriteLine("VLC.SetVolume " + _LastVolumeLine);
				}
				float val = _MuteGraphLevel ? 0 : _LastVolumeLine;
				_MediaPlayer.Mute = _MuteGraphLevel;
				_MediaPlayer.Volume = (int)(val * 100f);
			}
		}

		private void _MediaPlayer_VolumeChanged(object sender, MediaPlayerVolumeChangedEventArgs e)
		{
			// The reported volume is scaled by 100 and rounded, so 0.449 gives 45; if it differs
			// from the expected percent, the stored levels are reapplied on a worker thread.
			if ((int)((_MuteGraphLevel ? 0 : _LastVolumeLine) * 100f) != (int)Math.Round(e.Volume * 100f))
			{
				// Captures the current player so the task can tell whether it was replaced
				// meanwhile.
				var player = _MediaPlayer;
				Task.Run(
() =>
{
	lock (_VolumeLock) // nothing to do once its player is gone (DestroyMediaPlayer disposes it under this lock)
		if (_MediaPlayer == player && !_bTerminated)
			SetVolume(_LastVolumeLog, _LastVolumeLine);
});
			}
		}
		public override void OnRatio(int width, int height, float playerRatio, bool notDoubleSetlayout)
		{
			// A negative playerRatio means derive it from the size, so 1920x1080 gives about
			// 1.778; a zero height falls back to _AUTO_RATIO.
			base.OnRatio(width, height, playerRatio < 0 ? ((height > 0) ? ((float)width) / ((float)height) : _AUTO_RATIO) : playerRatio, notDoubleSetlayout);
		}
		/// <summary>
		/// Any LibVLC exception ends the reading; the fields filled so far are still returned.
		/// </summary>
		public override MediaProperties intGetMediaInfo()
		{
			MediaProperties ret = new MediaProperties();

			if (intIsInited())
			{
				if (_MediaPlayer != null)
				{
					try
					{
						uint w = 0;
						uint h = 0;
						if (_MediaPlayer.Size(0, ref w, ref h))
						{
							ret.m_Width = (int)w;
							ret.m_Height = (int)h;
							if (_MediaPlayer.Fps > 0)
							{
								ret.m_FrameRate = _MediaPlayer.Fps.ToString();
							}
							if (w > 0)
							{
								if (!_bStillNoOnVideoChange)
								{
									UpdateVideoResolution((int)w, (int)h);
								}
							}
						}

						// The output channel mode maps to a count: both stereo modes 2, left or
						// right 1, Dolbys 5; other modes leave the default.
						switch (_MediaPlayer.Channel)
						{
							case AudioOutputChannel.Stereo:
							ret.m_AudioChannels2 = 2;
							break;
							case AudioOutputChannel.RStereo:
							ret.m_AudioChannels2 = 2;
							break;
							case AudioOutputChannel.Left:
							ret.m_AudioChannels2 = 1;
							break;
							case AudioOutputChannel.Right:
							ret.m_AudioChannels2 = 1;
							break;
							case AudioOutputChannel.Dolbys:
							ret.m_AudioChannels2 = 5;
							break;
						}

						if (_MediaPlayer.AudioTrackCount > 1)
						{
							// One is subtracted for the disable entry LibVLC lists among audio
							// tracks, which intGetTracks skips by its negative Id.
							ret.m_AudioStreams = _MediaPlayer.AudioTrackCount - 1;
						}
						if (_MediaPlayer.SpuCount > 0)
						{
							ret.m_IsSubtitlesPresent = true;
						}
					}
					catch { }
				}
			}
			return ret;
		}

		public override List<StreamItem> intGetTracks(Channel ch, bool needAudio, out int current)
		{
			// current is an index into the returned list, not a LibVLC Id, and stays -1 when no
			// listed track is active.
			current = -1;
			List<StreamItem> items = new List<StreamItem>();

			if (intIsInited())
			{
				if (_MediaPlayer != null)
				{
					try
					{
						if (needAudio)
						{
							for (int i = 0; i < _MediaPlayer.AudioTrackCount; i++)
							{
								TrackDescription track = _MediaPlayer.AudioTrackDescription[i];
								// Entries with negative Ids are skipped, so list positions and Ids
								// differ.
								if (track.Id >= 0)
								{
									if (_MediaPlayer.AudioTrack == track.Id)
									{
										current = items.Count;
									}
									items.Add(new StreamItem(ch, track.Name, track.Id, !needAudio));
								}
							}

						}
						else
						{
							if (ch != null && ch.Mpeg != null)
							{
								if (ch.Mpeg.m_rawCurrentSubtitle >= 0)
								{ 
									ChannelLngStream stream = ch.Mpeg.m_LngStreams[ch.Mpeg.m_rawCurrentSubtitle];
								}
							}
							for (int i = 0; i < _MediaPlayer.SpuCount; i++)
							{
								TrackDescription track = _MediaPlayer.SpuDescription[i];
								if (track.Id >= 0)
								{
									if (_MediaPlayer.Spu == track.Id)
									{
										current = items.Count;
									}
									items.Add(new StreamItem(ch, track.Name, track.Id, !needAudio));
								}
							}
						}
					}
					catch { }
				}
			}
			return items;
		}

		/// <summary>
		/// A null item turns subtitles off, a subtitle item obeys the global subtitle switch, and
		/// any other item selects the audio track with that Id. Always returns true.
		/// </summary>
		public override bool SetSubtitlesTrack(StreamItem item)
		{
			if (intIsInited())
			{
				try
				{
					if (item == null)
					{
						_MediaPlayer.SetSpu(-1);
					}
					else if (item.IsSubtitles)
					{
						_MediaPlayer.SetSpu(EnginesSettings.bEnableSubtitles ? item.IndexFromPid : -1);
					}
					else
					{
						_MediaPlayer.SetAudioTrack(item == null ? -1 :item.IndexFromPid);
					}
				}
				catch (Exception ex)
				{
					CPC.Engines.Log.WriteLine("MP::SetSubtitles crash! " + ex.ToString());
				}
			}
			return true;
		}

		public bool IsPossibleForDownload(out string url)
		{
			url = _DownloadUrl;
			return !string.IsNullOrEmpty(url);
		}
		/// <summary>
		/// Reports Seek mode when the channel is online or the media is playing, seekable and
		/// longer than a minute; otherwise it reports Live. Seek times are anchored to local
		/// midnight in UTC.
		/// </summary>
		public override void intUpdateTimeShiftStatus(ref TimeShiftStatus tss)
		{
			if (tss == null || _MediaPlayer == null)
				return;
			long time;
			using (var media = _MediaPlayer.Media) // each read of Media holds the player's media until disposed
				time = (media != null) ? media.Duration : 0;
			bool isSeek = _LastPlayParams != null && _LastPlayParams.Channel != null && _LastPlayParams.Channel.m_TunerType == ETunerType.Online;
			if (_MediaPlayer.IsPlaying && time > 60 * 1000 && _MediaPlayer.IsSeekable)
			{
				isSeek = true;
			}
			if (isSeek)
			{
				try
				{
					// Position is a fraction of the duration, so 0.25 of 120000 ms gives 30000 ms;
					// negative results clamp to 0.
					long cp = (long)(_MediaPlayer.Position * time);
					if (cp < 0)
						cp = 0;
					tss.m_UtcEngineStartTime = _LastSetChannelTime;
					tss.m_UtcBeginTime = DateTime.Now.Date.ToUniversalTime();
					tss.m_UtcEndTime = tss.m_UtcBeginTime + TimeSpan.FromMilliseconds(time);
					tss.m_UtcViewTime = tss.m_UtcBeginTime + TimeSpan.FromMilliseconds(cp);
					tss.m_BufferUsedPercent = 100;
					tss.m_Type = EPlaybackType.Seek;
				}
				catch (Exception ex)
				{
					CPC.Engines.Log.WriteLine("MP::Engine_UpdateTimeShiftStatus crash! " + ex.ToString());
				}
			}
			else
				tss.m_Type = EPlaybackType.Live;
		}
		public override bool intNavChangePosition(TimeSpan seconds, bool isOffset, int generation)
		{
			if (intIsInited())
			{
				try
				{
					// An offset is added to the current time derived from Position, so 0.5 of
					// 600000 ms plus 10 s seeks to 310 s; absolute values seek directly.
					if (isOffset)
					{
						TimeSpan fileLen;
						using (var media = _MediaPlayer.Media)
							fileLen = TimeSpan.FromMilliseconds(_MediaPlayer.Position * media.Duration);
						_MediaPlayer.SeekTo(fileLen + seconds);
					}
					else
						_MediaPlayer.SeekTo(seconds);
					return true;
				}
				catch (Exception ex)
				{
					Log.WriteLine("VLC.Engine_NavChangePosition Error " + ex.Message);
				}
			}
			return false;
		}
		/// <summary>
		/// Runs from the Playing event under a lock on the player. It selects the channel's
		/// subtitle and audio tracks, then pushes the video size once. It returns early when
		/// terminated or when LibVLC has no size yet.
		/// </summary>
		private void OnPrepared()
		{
			lock (_MediaPlayer)
			{
				if (_bTerminated)
					return;
				if (_VideoWindowController != null && _MediaPlayer != null)
				{
					int Subtitles;
					if (_LastPlayParams != null && _LastPlayParams.Channel != null && _LastPlayParams.Channel.Mpeg != null) 
					{
						// Subtitles are chosen only when they are globally enabled and the channel
						// has a subtitle index.
						if (!EnginesSettings.bEnableSubtitles)
							Subtitles = -1;
						else
							Subtitles = _LastPlayParams.Channel.Mpeg.GetSubtitlesIndexOrMinus();

						if (Subtitles >= 0 && _MediaPlayer.SpuCount > 1)
						{
							_MediaPlayer.SetSpu(_LastPlayParams.Channel.Mpeg.m_LngStreams[Subtitles].ID);
						}

						var index = _LastPlayParams.Channel.Mpeg.slowGetAudioIndex();
						if (index >= 0 && _MediaPlayer.AudioTrackCount > 1)
						{
							_MediaPlayer.SetAudioTrack(_LastPlayParams.Channel.Mpeg.m_LngStreams[index].ID);
						}
					}
					
					uint w, h;
					w = h = 0;
					_MediaPlayer.Size(0, ref w, ref h);
					if (w == 0)
					{
						var ds = AppWindowsManager.PlaybackWindow.DisplayState;
						w = (uint)ds.ScreenWidthPixels;
						h = (uint)ds.ScreenHeightPixels;
						return;
					}
					else
					{
						if (Log.g_EngineLog.IsLogEnabled)
							Log.WriteLine($"VLC.OnPrepared size {w}x{h}");
					}

					// Rechecked under the instance lock, which DestroyMediaPlayer holds while
					// tearing down.
					lock (this)
					{
						if (_bTerminated)
							return;
						if (w > 0)
						{
							if (!_bStillNoOnVideoChange)
							{
								UpdateVideoResolution((int)w, (int)h);
							}
						}
					}
				}
			}
		}

		internal void OnPlayStatus()
		{
			VideoWindow_SetZoom2(_LastZoom);
			VideoWindow_SetRatio(_LastRatio);
			EngineEvents.AsyncRaiseAfterInitPlayback(BaseEngine.GraphID.MediaPlayerGraphID());
			SystemPlayerImpOwner.ISystemPlayerImpOwner_SetState(true, ENetworkConnectionStatus.Ready, 0);
		}

		/// <summary>
		/// Only a positive width marks the resolution as pushed; the ratio is recalculated in every
		/// case, and the -1 makes OnRatio derive it from the size.
		/// </summary>
		internal void UpdateVideoResolution(int width, int height)
		{
			if (width > 0)
			{
				_bStillNoOnVideoChange = true;
			}
			OnRatio(width, height, -1, false);
		}

		/// <summary>
		/// Used when Play has no channel: zoom 100 and an unknown ratio.
		/// </summary>
		void SetDefaultChannelParams()
		{
			_LastZoom = 100;
			_LastRatio = Ratio.Unknow();
		}
		float _MeldaTra_ViewWidth;
		float _MeldaTra_ViewHeight;
		
		public int VideoWindow_GetZoom()
		{
			return _LastZoom;
		}
		/// <summary>
		/// Records the view size used by VideoWindow_SetZoom2 and reruns it.
		/// </summary>
		public void OnSize(int width, int height)
		{
			_MeldaTra_ViewWidth = width;
			_MeldaTra_ViewHeight = height;
			VideoWindow_SetZoom2(_LastZoom);
		}
		/// <summary>
		/// Always stores the zoom. Only on Windows, with known view and video sizes, it computes a
		/// fit factor: a 1280x720 view over 1920x1080 video gives min(0.667, 0.667). If the video
		/// size is zero, it retries once on a worker thread after 10 ms.
		/// </summary>
		public void VideoWindow_SetZoom2(int v)
		{
			uint w, h;
			_LastZoom = v;
			if (_MediaPlayer != null && GlobalCPC.CpcPlatform == CpcPlatformTypes.WWindows)
			{
				w = 0; h = 0;
				if (_MediaPlayer.Size(0, ref w, ref h))
				{
					if (_MeldaTra_ViewHeight > 0 && _MeldaTra_ViewWidth > 0)
					{
						if (w > 0 && h > 0)
						{
							float zoom = Math.Min(_MeldaTra_ViewWidth / w, _MeldaTra_ViewHeight / h);
						}
						else
						{
							Task.Run(() =>
							{
								try
								{
									if (_MediaPlayer != null)
									{
										Thread.Sleep(10);
										float zoom = Math.Min(_MeldaTra_ViewWidth / w, _MeldaTra_ViewHeight / h);
									}
								}
								catch { }
							});
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns the ratio remembered from the channel, or the default set by
		/// SetDefaultChannelParams.
		/// </summary>
		public Ratio VideoWindow_GetRatio()
		{
			return _LastRatio;
		}

		public void VideoWindow_SetRatio(Ratio r)
		{
		}

		public ELetterBox VideoWindow_GetLetterBox()
		{
			return ELetterBox.no;
		}

		public void VideoWindow_SetLetterBox(ELetterBox lb)
		{
		}
	}
}
