/*
 * Holds a video's picture URLs with their sizes; YoutubeVideo and YoutubeVideoExtInfo keep them in
 * a ThumbnailList, which adds nothing to List.
 */
using System.Collections.Generic;

namespace Providers.YouTube
{
    // A video's picture at one size.
    public class Thumbnail
    {
        public string Url { get; }
        public Resolution Resolution { get; }

        public Thumbnail(string url, Resolution resolution)
        {
            Url = url;
            Resolution = resolution;
        }
    }

    public class ThumbnailList : List<Thumbnail>
    {
    }

    /// <summary>
    /// Width and height are fixed at construction; YoutubeVideoStream uses the same type for its
    /// video size.
    /// </summary>
    public class Resolution
    {
        public int Width { get; }
        public int Height { get; }

        public Resolution(int width, int height)
        {
            Width = width;
            Height = height;
        }
    }
}
