namespace Providers.YouTube
{
    // One of a video's streams (video, audio or both).
    public class YoutubeVideoStream
    {
        public string Url { get; set; }
        public string Container { get; set; }
        public long BitrateBPS { get; set; }
        public Resolution VideoResolution { get; set; }
        public string VideoCodec { get; set; }
        public string AudioCodec { get; set; }
    }
}
