/*
 * Wraps a LibVLC core as a system-player engine. The constructor creates the core, unless init is
 * deferred, and then a LibVLCPlayerImp that reads the core back through this owner. When init is
 * deferred, a native renderer later supplies parameters through OnInitFromNativeRenderer, which
 * builds the core and replays the last channel. Most video-window overrides forward straight to
 * the player, and Engine_Stop disposes the core after the base stop.
 */
using System;
using BaseEngine;
using BaseTypes;
using CPC.Engines.Settings;
using CPC.Engines.SystemPlayers;

namespace PriroRel.PlaybackEngines
{
	class LibVLCEngine : SystemPlayerEngineBase
	{
		/// <summary>
		/// Typed view of the base player; null if _PlayerImp holds another type.
		/// </summary>
		internal LibVLCPlayerImp Player { get { return _PlayerImp as LibVLCPlayerImp; } }

		/// <summary>
		/// Shared core; the player reads it whenever it builds a MediaPlayer or a Media, so Play
		/// can start nothing until it exists.
		/// </summary>
		public LibVLCSharp.Shared.LibVLC _LibVLC;
		public bool bDelayInit;

		public LibVLCEngine(BaseEngine.GraphID id) :
			base(id)
		{
			// The core is created before the player object, so the player finds it ready unless
			// init is deferred.
			if (!bDelayInit)
				InitVlcEngine();
			_PlayerImp = new LibVLCPlayerImp(this);
		}

		public void OnInitFromNativeRenderer(String[] vlcparams)
		{
			// Only the first call builds the core; later calls are ignored, so parameters cannot
			// change once it exists.
			if (_LibVLC == null)
			{
				InitVlcEngine(vlcparams);
				// A Play issued before the core existed could not open media, so the last
				// PlayParams, if any, are replayed here.
				Player.TryReopenLastChannel();
			}
		}

		void InitVlcEngine(string[] vlcparams = null)
		{
			bool enableDebugLogs =  CpcEnginesOptions.LogEnabled >= 1;
			vlcparams = UpdateVlcParams(vlcparams);
			// Debug logs follow the engine log level; parameters, when given, go straight to the
			// LibVLC constructor.
			_LibVLC = vlcparams==null? new LibVLCSharp.Shared.LibVLC(enableDebugLogs): new LibVLCSharp.Shared.LibVLC(enableDebugLogs, vlcparams);
			CommonAllPlayers.LibVlcPlayer.LibVlcApiManager.SetupLogs(_LibVLC);
		}

		String[] UpdateVlcParams(String[] vlcparams)
		{
			return vlcparams;
		}

		public override bool Engine_IsEqualizerPossible()
		{
			return false;
		}

		public override void Engine_Stop()
		{
			base.Engine_Stop();
			_LibVLC.Dispose();
		}

		public override string CreateScreenShot(string fname)
		{
			// Returns the given file name on success so callers can use it as the path; returns
			// null when there is no player or the snapshot fails.
			if (Player == null || Player.MediaPlayer == null)
				return null;
			if (!Player.MediaPlayer.TakeSnapshot(0, fname, 0, 0))
				return null;
			return fname;
		}

		public override int VideoWindow_GetZoom()
		{
			return Player.VideoWindow_GetZoom();
		}

		public override void VideoWindow_SetZoom2(int v)
		{
			Player.VideoWindow_SetZoom2(v);
		}

		public override Ratio VideoWindow_GetRatio()
		{
			return Player.VideoWindow_GetRatio();
		}

		public override void VideoWindow_SetRatio(Ratio r)
		{
			Player.VideoWindow_SetRatio(r);
		}

		public override ELetterBox VideoWindow_GetLetterBox()
		{
			return Player.VideoWindow_GetLetterBox();
		}

		public override void VideoWindow_SetLetterBox(ELetterBox lb)
		{
			Player.VideoWindow_SetLetterBox(lb);
		}

		public override RecordPossibility GetRecordPossibility()
		{
			RecordPossibility ret = new RecordPossibility();
			// Download is possible only for the network URL that Play recorded; the extension
			// comes from that URL, so one ending in clip.mp4 gives .mp4.
			ret.m_bPossibleDownload = Player.IsPossibleForDownload(out ret.m_ClipUrl);
			if (ret.m_bPossibleDownload)
			{
				ret.m_ClipExt = System.IO.Path.GetExtension(ret.m_ClipUrl);
			}
			return ret;
		}
	}
}
