/*
 * A LibVLCSharp VideoView that serves as a cross-platform video surface. When a LibVLCEngine is
 * set as its events receiver, it takes that engine player's MediaPlayer. It raises
 * AfterCreateSurface on its first size change and applies zoom and aspect ratio from layout
 * parameters. Several interface members have empty bodies, and ResendOfSurface returns null.
 */
using System;
using BaseEngine;
using BaseEngine.VideoSurface;

using LibVLCSharp.Forms.Shared;

namespace PriroRel.PlaybackEngines
{
	class LibVLCVideoView : VideoView, PriroRel.MyViews.INativeSurfaceView, ICrossPlatformVideoSurface
	{
		/// <summary>
		/// A public delegate field rather than an event. SetAfterCreateSurface adds handlers with
		/// +=, so handlers pile up if it is called more than once.
		/// </summary>
		public EventHandler AfterCreateSurface;

		IVideoSurfaceEvents _Events = null;

		LibVLCPlayerImp _LibVLCPlayer = null;

		public LibVLCVideoView()
		{
			this.SizeChanged += LibVLCVideoView_SizeChanged;
		}

		bool _bInited = false;

		/// <summary>
		/// Only the first size change raises AfterCreateSurface; _bInited blocks every later one.
		/// </summary>
		private void LibVLCVideoView_SizeChanged(object sender, EventArgs e)
		{
			if (_bInited)
				return;

			_bInited = true;


			if (AfterCreateSurface != null)
				AfterCreateSurface(this, EventArgs.Empty);
		}

		public ICrossPlatformVideoSurface GetAPI()
		{
			return this;
		}



		/// <summary>
		/// The api argument is not used, and handlers receive null event args.
		/// </summary>
		public void OnAfterCreateSurface(ICrossPlatformVideoSurface api)
		{
			if (AfterCreateSurface != null)
				AfterCreateSurface(this, null);
		}

		public VideoSurfaceWrapper ResendOfSurface()
		{
			return null;
		}

		public void SetAfterCreateSurface(EventHandler afterCreateSurface)
		{
			AfterCreateSurface += afterCreateSurface;
		}

		public void SetAppWindowForms(PriroRel.FtvAppWindows.AppWindowForms appWindowForms)
		{

		}

		public void SetChaningParentMode(bool cpm)
		{

		}

		public void SetGraphID(GraphID graphID)
		{

		}

		public void SoftRecreate()
		{

		}

		public void UpdatePipstate(bool fullscreen)
		{

		}

		/// <summary>
		/// Nothing is applied until a MediaPlayer is attached. Both platform branches set Scale
		/// from UiZoom, and the ratio goes to the player object taken in
		/// SetMySurfaceEventsReceiver.
		/// </summary>
		public void MyLayout2(VideoSurfaceLayoutParams p)
		{
			if (this.MediaPlayer != null)
			{
				if (CPC.Customization.GlobalCPC.CpcPlatform == CpcPlatform.Sir6071)
				{
					this.MediaPlayer.Scale = p.UiZoom;
				}
				else
				{
					this.MediaPlayer.Scale = p.UiZoom;
				}

				_LibVLCPlayer.VideoWindow_SetRatio(p.Ratio);
			}
		}

		/// <summary>
		/// A LibVLCEngine receiver links this view to its player's MediaPlayer. Any other receiver,
		/// including null, detaches the MediaPlayer. An engine with no player leaves the current
		/// MediaPlayer unchanged. The receiver is stored in every case, and a non-null one is
		/// initialised.
		/// </summary>
		public void SetMySurfaceEventsReceiver(IVideoSurfaceEvents receiver)
		{
			var engine = receiver as PriroRel.PlaybackEngines.LibVLCEngine;
			if (engine != null)
			{
				_LibVLCPlayer = engine.Player;
				if (_LibVLCPlayer != null)
				{
					this.MediaPlayer = _LibVLCPlayer.MediaPlayer;
				}
			}
			else
			{
				this.MediaPlayer = null;
			}

			_Events = receiver;
			if (_Events != null)
			{
				_Events.ISourceEvents_Init(null, "SetMySurfaceEventsReceiver");
			}
		}

		public IVideoSurfaceEvents GetMySurfaceEventsReceiver()
		{
			return _Events;
		}

		public void BeforeDestroy()
		{

		}

		/// <summary>
		/// Always reports the VLC surface type.
		/// </summary>
		public EVideoSurfaceType GetSurfaceType()
		{
			return EVideoSurfaceType.VLC;
		}

		public void DestoryOldSurface(bool needDispose)
		{

		}
	}
}
