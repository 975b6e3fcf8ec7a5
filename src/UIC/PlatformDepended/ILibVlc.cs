using System.Collections.Generic;

namespace UIC.PlatformDepended
{
    // What the platform gives of LibVLC.
    public interface ILibVlc
    {
        // The audio output devices: identifier -> description.
        Dictionary<string, string> LibVlc_GetAudioDevices();
    }
}
