/*
 * Wraps YouTube's id strings in three distinct types, so a channel, playlist or video id cannot be
 * passed where another is expected; each value is fixed at construction.
 */
namespace Providers.YouTube
{
    // YouTube's ids: a channel, a playlist, a video.
    public class YoutubeChannelID
    {
        public string Value { get; }

        public YoutubeChannelID(string value)
        {
            Value = value;
        }
    }

    public class YoutubePlaylistID
    {
        public string Value { get; }

        public YoutubePlaylistID(string value)
        {
            Value = value;
        }
    }

    public class YoutubeVideoID
    {
        public string Value { get; }

        public YoutubeVideoID(string value)
        {
            Value = value;
        }
    }
}
