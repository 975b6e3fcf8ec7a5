using System.IO;

namespace Tools.ChLogos
{
    // The channels' own logos: "<channel name>.png" (or .jpg) in the platform's channel logo folder.
    public class ChannelLogosManager
    {
        public static ChannelLogosManager _m = new ChannelLogosManager();

        private static readonly string[] _Extensions = { ".png", ".jpg" };

        // The file of the channel's own logo, or null when it has none.
        public string GetLogoFile(BaseTypes.Channel channel)
        {
            if (channel == null || string.IsNullOrEmpty(channel.m_Caption) || CPC.PlatformDepended.FileSystem == null)
                return null;
            var folder = CPC.PlatformDepended.FileSystem.GetDefaultChannelLogoFolder();
            if (folder == null)
                return null;
            string name = channel.m_Caption;
            foreach (char c in Path.GetInvalidFileNameChars())
                name = name.Replace(c, '_');
            foreach (var ext in _Extensions)
            {
                string fname = Path.Combine(folder.GetPath(), name + ext);
                if (File.Exists(fname))
                    return fname;
            }
            return null;
        }

        // The channel's own logo, or null when it has none.
        public MyImageSource GetImage(BaseTypes.Channel channel)
        {
            string fname = GetLogoFile(channel);
            return fname != null ? MyImageSource.FromFile(fname) : null;
        }
    }
}
