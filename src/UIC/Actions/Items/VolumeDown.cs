using CPC.Engines;

namespace UIC.Actions.Items
{
    // The volume (0..100) as the volume actions and swipes change it, through Audio._m.
    public static class VolumeDown
    {
        public static float GetVolume()
        {
            return Audio._m.Volume100;
        }

        public static void SetVolume(float v)
        {
            if (v < 0) v = 0;
            if (v > 100) v = 100;
            Audio._m.SetFloat100Volume(v);
        }
    }
}
