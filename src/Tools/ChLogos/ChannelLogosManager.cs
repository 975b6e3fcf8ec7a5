using System.IO;
using BaseTypes;

namespace Tools.ChLogos
{
    // The channels' own logos: a picture named after the channel (caption.png) in the logos folder.
    public class ChannelLogosManager
    {
        public static ChannelLogosManager _m = new ChannelLogosManager();

        // The folder of the logos; none set: no channel has a logo of its own.
        public string LogosFolder;

        public string GetLogoFile(Channel channel)
        {
            if (string.IsNullOrEmpty(LogosFolder) || channel == null || string.IsNullOrEmpty(channel.m_Caption))
                return null;
            string fname = Path.Combine(LogosFolder, channel.m_Caption + ".png");
            return File.Exists(fname) ? fname : null;
        }

        // The channel's own logo, or null.
        public MyImageSource GetImage(Channel channel)
        {
            string fname = GetLogoFile(channel);
            return fname != null ? MyImageSource.FromFile(fname) : null;
        }
    }
}
