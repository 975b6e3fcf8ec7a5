using System;

namespace CPC.Engines
{
    // The sound of the playback: the volume in percent, mute, the step of a volume key, and how the platform lets it be controlled.
    // Each change is raised (VolumeManualChanging) and handed to the engines.
    public class Audio
    {
        public static Audio _m = new Audio();

        // How the platform controls the volume; NONE is None under its other name.
        public enum EControlType
        {
            None,
            NONE = None,
            Software,
        }

        // Where a volume change came from.
        public enum EVolumeChangingSource
        {
            User,
            Mute,
            Start,
        }

        public static EControlType ControlType = EControlType.Software;

        public int Volume100 = 100;
        public bool bMute;
        public int VolumeStep = 5;

        // SPDIF passes the sound through undecoded: the volume can't be changed.
        public bool bSpdifOverPcmMode;

        public event Action<EVolumeChangingSource> VolumeManualChanging;

        public void OnStart(int volume100, bool mute, int step)
        {
            Volume100 = Math.Max(0, Math.Min(100, volume100));
            bMute = mute;
            VolumeStep = step;
            PlatformDepended.AudioPlatformApi?.OnStart(ref ControlType);
            Apply(EVolumeChangingSource.Start);
        }

        public void SetFloat100Volume(double value)
        {
            SetVolume100((int)Math.Round(value));
        }

        public void SetVolume100(int value)
        {
            Volume100 = Math.Max(0, Math.Min(100, value));
            bMute = false;
            Apply(EVolumeChangingSource.User);
        }

        // One step up (steps > 0) or down.
        public void StepVolume(int steps)
        {
            SetVolume100(Volume100 + steps * VolumeStep);
        }

        public void DoMute(bool mute)
        {
            bMute = mute;
            Apply(EVolumeChangingSource.Mute);
        }

        public void ToggleMute()
        {
            DoMute(!bMute);
        }

        public void OnChangeSpdifOverPcmMode(bool spdifOverPcm)
        {
            bSpdifOverPcmMode = spdifOverPcm;
            VolumeManualChanging?.Invoke(EVolumeChangingSource.User);
        }

        private void Apply(EVolumeChangingSource source)
        {
            Settings.CpcEnginesOptions.Volume100 = Volume100;
            Settings.CpcEnginesOptions.Mute = bMute;
            Main.ApplyVolume(Volume100 / 100f, bMute);
            VolumeManualChanging?.Invoke(source);
        }
    }
}
