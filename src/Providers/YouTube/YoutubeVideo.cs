/*
 * Describes one entry of a video list as IVideosReceiver gets it, with settable properties and the
 * author as a fixed channel id and title pair.
 */
using System;

namespace Providers.YouTube
{
    // A video of a list (search, uploads, playlist).
    public class YoutubeVideo
    {
        public YoutubeVideoID ID { get; set; }
        public string Url { get; set; }
        public string Title { get; set; }
        public YoutubeAuthor Author { get; set; }
        /// <summary>
        /// Nullable, so it may be absent.
        /// </summary>
        public TimeSpan? Duration { get; set; }
        public ThumbnailList Thumbnails { get; set; }
    }

    public class YoutubeAuthor
    {
        public YoutubeChannelID ChannelID { get; }
        public string Title { get; }

        public YoutubeAuthor(YoutubeChannelID channelID, string title)
        {
            ChannelID = channelID;
            Title = title;
        }
    }
}
