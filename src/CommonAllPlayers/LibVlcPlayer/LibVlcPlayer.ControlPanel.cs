/*
 * Provides the LibVLC services that the UI layer requests through its platform interface. To list
 * audio devices, it creates a temporary LibVLC and media player, reads the player's output
 * devices, and disposes both before it returns.
 */
using CPC.Engines;
using CPC.Engines.Settings;
using System.Collections.Generic;
using Tools;
using UIC;

namespace CommonAllPlayers.LibVlcPlayer
{
    class LibVlcPlatformDepended : UIC.PlatformDepended.ILibVlc
    {
        public Dictionary<string, string> LibVlc_GetAudioDevices()
        {
            Dictionary<string, string> list = new Dictionary<string, string>();
            using (LibVLCSharp.Shared.LibVLC libVLC = new LibVLCSharp.Shared.LibVLC())
            {
                using (LibVLCSharp.Shared.MediaPlayer test = new LibVLCSharp.Shared.MediaPlayer(libVLC))
                {
                    foreach (var device in test.AudioOutputDeviceEnum)
                    {
                        // Keyed by device identifier; a repeated identifier overwrites the earlier
                        // description instead of throwing.
                        list[device.DeviceIdentifier ] = device.Description;
                    }
                }
            }
            return list;
        }

        private void Receiver(List<IDiscoverer.Item> list)
        {

        }
    }
}
