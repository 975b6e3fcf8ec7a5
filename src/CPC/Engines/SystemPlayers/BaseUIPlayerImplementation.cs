using System;
using System.Collections.Generic;
using BaseEngine;
using BaseEngine.VideoSurface;
using BaseTypes;

namespace CPC.Engines.SystemPlayers
{
    // A system player (LibVLC, the WPF media element) as its engine drives it: play, pause, seek, volume, tracks, the video window.
    // The video's size and ratio go out as a size event of the media player graph.
    public abstract class BaseUIPlayerImplementation
    {
        // The ratio as a number when the player knows none.
        protected const float _AUTO_RATIO = -1;

        protected IVideoWindowController _VideoWindowController;
        protected bool _bTerminated;
        protected Ratio _AutoRatio = Ratio.Unknow();
        protected DateTime _LastSetChannelTime;

        public ISystemPlayerImpOwner SystemPlayerImpOwner { get; }

        protected BaseUIPlayerImplementation(ISystemPlayerImpOwner owner)
        {
            SystemPlayerImpOwner = owner;
        }

        public abstract bool intIsInited();
        public abstract bool Play(PlayParams p);
        public abstract void MPStop();
        public abstract void DestroyMediaPlayer(string debugSource, bool forRecreate);
        public abstract void DoMute(bool mute);
        public abstract void DoPause();
        public abstract void DoPlay();
        public abstract bool intPause();
        public abstract bool IsPaused();
        public abstract void SetSurface(VideoSurfaceWrapper s, bool possibleForStartPlayStatus, string debugStr);
        public abstract void OnDestroySurface();
        public abstract void SetVolume(float volumeLog, float volumeLine);
        public abstract MediaProperties intGetMediaInfo();
        public abstract List<StreamItem> intGetTracks(Channel ch, bool needAudio, out int current);
        public abstract bool SetSubtitlesTrack(StreamItem item);
        public abstract void intUpdateTimeShiftStatus(ref TimeShiftStatus tss);
        public abstract bool intNavChangePosition(TimeSpan seconds, bool isOffset, int generation);

        public virtual void intSetVideoWindowController(IVideoWindowController ipi)
        {
            _VideoWindowController = ipi;
        }

        // The player has no equalizer of its own.
        public virtual IEqualizerImplementation GetOrCreaeteEqualizer(bool force, out bool isPossibleNow)
        {
            isPossibleNow = false;
            return null;
        }

        // The video's size and ratio (width/height as a number; below 0 unknown, then the forced ratio if any).
        public virtual void OnRatio(int width, int height, float playerRatio, bool notDoubleSetlayout)
        {
            Ratio ratio = _AutoRatio != null && !_AutoRatio.IsUnknow ? _AutoRatio : ToRatio(width, height, playerRatio);
            EngineEvents.RaiseVideoSize(GraphID.MediaPlayerGraphID(), width, height, ratio, notDoubleSetlayout);
        }

        private static Ratio ToRatio(int width, int height, float playerRatio)
        {
            if (playerRatio <= 0)
                return Ratio.Unknow();
            int x, y;
            if (height > 0 && Math.Abs(playerRatio - (float)width / height) < 0.001f)
            {
                x = width;
                y = height;
            }
            else
            {
                x = (int)Math.Round(playerRatio * 1000);
                y = 1000;
            }
            int a = x, b = y;
            while (b != 0)
            {
                int t = a % b;
                a = b;
                b = t;
            }
            return new Ratio(x / a, y / a);
        }
    }
}
