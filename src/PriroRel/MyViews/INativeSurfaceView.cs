using System;
using BaseEngine;
using BaseEngine.VideoSurface;

namespace PriroRel.MyViews
{
	// The view a player draws its video on (LibVLC's video view, or the platform's surface for other players),
	// as the playback panel drives it.
	interface INativeSurfaceView
	{
		ICrossPlatformVideoSurface GetAPI();

		// The surface is made again and handed to the player (null: nothing to hand).
		VideoSurfaceWrapper ResendOfSurface();

		// Called once the surface exists.
		void SetAfterCreateSurface(EventHandler afterCreateSurface);

		void SetAppWindowForms(PriroRel.FtvAppWindows.AppWindowForms appWindowForms);

		// The view moves to another parent: the surface is kept.
		void SetChaningParentMode(bool cpm);

		void SetGraphID(GraphID graphID);

		void SoftRecreate();

		// Full screen (the main tile) or a PiP tile.
		void UpdatePipstate(bool fullscreen);

		void DestoryOldSurface(bool needDispose);
	}
}
