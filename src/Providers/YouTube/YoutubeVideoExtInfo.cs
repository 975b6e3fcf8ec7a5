/*
 * Carries a video's details as IYoutubeVideoExtInfoReceiver gets them, with settable properties
 * and the counts grouped in a fixed Engagement.
 */
using System;
using System.Collections.Generic;

namespace Providers.YouTube
{
    // A video's details.
    public class YoutubeVideoExtInfo
    {
        public YoutubeVideoID ID { get; set; }
        public string Title { get; set; }
        public YoutubeAuthor Author { get; set; }
        public string Description { get; set; }
        public IReadOnlyList<string> Keywords { get; set; }
        /// <summary>
        /// DateTimeOffset keeps the upload time together with its offset from UTC.
        /// </summary>
        public DateTimeOffset UploadDate { get; set; }
        public Engagement Engagement { get; set; }
        public ThumbnailList Thumbnails { get; set; }
    }

    public class Engagement
    {
        /// <summary>
        /// The counts are long, so view totals beyond the int range fit.
        /// </summary>
        public long ViewCount { get; }
        public long LikeCount { get; }
        public long DislikeCount { get; }

        public Engagement(long viewCount, long likeCount, long dislikeCount)
        {
            ViewCount = viewCount;
            LikeCount = likeCount;
            DislikeCount = dislikeCount;
        }
    }
}
