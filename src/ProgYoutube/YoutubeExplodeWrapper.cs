/*
 * Fetches YouTube video lists, stream manifests and video details through a YoutubeExplode client
 * and turns the results into the program's own YouTube types, which it hands to receiver
 * callbacks. Every query cancels the source held in the shared _CancellationTokenSource and
 * installs a new one, so a newer query supersedes an older one. The list queries deliver results
 * as they arrive: AfterVideoAdded sends the growing list as Step batches about every 700 ms and
 * ends the query once it holds more than 500 videos. A Complete call follows every list query,
 * even after an error. Failures are logged and reported through empty or null results instead of
 * being thrown to the caller.
 */
using System;
using CPC.Engines;
using Providers;
using Providers.YouTube;
using System.Threading;
using YoutubeExplode;
using YoutubeExplode.Search;
using System.Collections.Generic;
using YoutubeExplode.Videos.Streams;
using YoutubeExplode.Common;
using YoutubeExplode.Channels;
using VOD;
using Prog.Core.MediaPlay;
using YoutubeExplode.Playlists;
using Resolution = Providers.YouTube.Resolution;

namespace ProgYoutube
{
    public class YoutubeExplodeWrapper : Providers.YouTube.YoutubeBaseWrapper
    {
        /// <summary>
        /// Minimum number of milliseconds between partial Step deliveries, measured as a difference
        /// of Environment.TickCount values.
        /// </summary>
        int VIDEOS_STEP = 700;
        YoutubeClient _Youtube = new YoutubeClient();
        /// <summary>
        /// List queries stop once the list holds more than this many videos, so they end at 501.
        /// </summary>
        readonly int VIDEOS_MAX = 500;

        public override bool IsSupported()
        {
            return true;
        }

        public override async void QueryYoutubeChannelOrPlatlist(YoutubeChannelID chid, YoutubePlaylistID plid, IVideosReceiver receiver, VodPath vodPath)
        {
            // Cancelling the previous source makes a query that is still running throw a
            // cancellation exception. Its own catch logs that exception, and it then sends its
            // Complete.
            if (_CancellationTokenSource != null)
            {
                _CancellationTokenSource.Cancel();
            }
            // The local copy lets this call cancel its own source later, even if a newer query has
            // already replaced the shared field.
            var cts = _CancellationTokenSource = new CancellationTokenSource();

            var videos = new List<YoutubeVideo>();
            bool firstStep = true;
            try
            {
                IAsyncEnumerable<PlaylistVideo> exp;
                // The channel ID takes priority, and plid is used only when chid is null.
                if (chid != null)
                {
                    exp = _Youtube.Channels.GetUploadsAsync(ChannelId.Parse(chid.Value), _CancellationTokenSource.Token);
                }
                else
                {
                    exp = _Youtube.Playlists.GetVideosAsync(PlaylistId.Parse(plid.Value), _CancellationTokenSource.Token);
                }
                var startTimeMS = Environment.TickCount;
                await foreach (var item in exp)
                {
                    videos.Add(ToYoutubeVideo(item));

                    // A true result means the cap was passed, so cancelling stops the underlying
                    // paging before the loop is left.
                    if (AfterVideoAdded(videos, receiver, ref startTimeMS, ref firstStep, vodPath)){
                        cts.Cancel();
                        break;
                    }
                }
            }
            catch (Exception e)
            {
                ProvidersManager._m.g_Log.WriteLine("QueryYoutubeChannelOrPlatlist Error! " + e.ToString());
            }
            // Complete is sent whether the loop finished, hit the cap or failed, and it carries
            // whatever was collected. If firstStep is still true, no Step batch came before it.
            if (receiver != null)
            {
                receiver.Youtube_ReceiveVideoList(FilmsReceiverParams.EListStep.Complete, videos, firstStep, vodPath);
            }
        }

        /// <summary>
        /// Called after each append, this sends the same growing list as a Step once 700 ms have
        /// passed since the last send or the start, then resets the timer and clears firstStep. For
        /// example, videos arriving at 0, 400 and 750 ms give one Step at 750 ms with three videos
        /// and firstStep true, and the next Step needs 1450 ms. It returns true once the count
        /// exceeds VIDEOS_MAX.
        /// </summary>
        private bool AfterVideoAdded(List<YoutubeVideo> videos, IVideosReceiver receiver, ref int startTimeMS, ref bool firstStep, VodPath vodPath)
        {
            // Subtracting the two int tick counts still gives the right elapsed time when
            // TickCount wraps around, because the arithmetic is unchecked.
            if ((Environment.TickCount - startTimeMS) >= VIDEOS_STEP)
            {
                if (receiver != null)
                {
                    receiver.Youtube_ReceiveVideoList(FilmsReceiverParams.EListStep.Step, videos, firstStep, vodPath);
                }
                firstStep = false;
                startTimeMS = Environment.TickCount;
            }
            return videos.Count > VIDEOS_MAX;
        }

        /// <summary>
        /// Follows the same flow as the channel query but takes search results as the source, and
        /// the same 501-video cap applies.
        /// </summary>
        public override async void QueryYoutubeSearch(string searchLine, IVideosReceiver receiver, VodPath vodPath)
        {
            if (_CancellationTokenSource != null)
            {
                _CancellationTokenSource.Cancel();
            }
            var cts = _CancellationTokenSource = new CancellationTokenSource();

            var exp = _Youtube.Search.GetVideosAsync(searchLine, _CancellationTokenSource.Token);
            var videos = new List<YoutubeVideo>();
            var startTimeMS = Environment.TickCount;
            bool firstStep = true;
            try
            {
                await foreach (var item in exp)
                {
                    videos.Add(ToYoutubeVideo(item));
                    if (AfterVideoAdded(videos, receiver, ref startTimeMS, ref firstStep, vodPath))
                    {
                        cts.Cancel();
                        break;
                    }
                }
            }
            catch (Exception e)
            {
                ProvidersManager._m.g_Log.WriteLine("QueryYoutubeSearch Error! " + e.ToString());
            }
            if (receiver != null)
            {
                receiver.Youtube_ReceiveVideoList(FilmsReceiverParams.EListStep.Complete, videos, firstStep, vodPath);
            }
        }

        /// <summary>
        /// Reports every usable stream of one video to the receiver, or an empty list with an error
        /// message on failure, and passes film and tag back unchanged.
        /// </summary>
        public override async void QueryVideoManifest(YoutubeVideoID videoID, IVideoStreamsReceiver receiver, object film, ERequestDetailsTag tag)
        {
            if (_CancellationTokenSource != null)
            {
                _CancellationTokenSource.Cancel();
            }
            List<YoutubeVideoStream> streams = new List<YoutubeVideoStream>();
            TextErrorMsg error = null;

            try
            {
                _CancellationTokenSource = new CancellationTokenSource();

                var manifest = await _Youtube.Videos.Streams.GetManifestAsync(YoutubeExplode.Videos.VideoId.Parse(videoID.Value), _CancellationTokenSource.Token);
                // In mixed-only mode only muxed streams are listed, each carrying both video and
                // audio, so every entry gets a resolution and both codecs.
                if (YoutubeManager.g_bOnlyMixedMode)
                {
                    var streamInfos = manifest.GetMuxedStreams();
                    foreach (var item in streamInfos)
                    {
                        var res = new YoutubeVideoStream();
                        res.Url = item.Url;
                        res.Container = item.Container.Name;
                        res.BitrateBPS = item.Bitrate.BitsPerSecond;
                        res.VideoResolution = new Resolution(item.VideoResolution.Width, item.VideoResolution.Height);
                        res.VideoCodec = item.VideoCodec;
                        res.AudioCodec = item.AudioCodec;
                        streams.Add(res);
                    }
                }
                else
                {
                    var streamInfos = manifest.Streams;
                    foreach (var item in streamInfos)
                    {
                        var res = new YoutubeVideoStream();
                        res.Url = item.Url;
                        res.Container = item.Container.Name;
                        res.BitrateBPS = item.Bitrate.BitsPerSecond;
                        // A stream can match one or both interfaces. Video-only streams leave
                        // AudioCodec unset, and audio-only streams leave the resolution and
                        // VideoCodec unset.
                        var vs = item as IVideoStreamInfo;
                        if (vs != null)
                        {
                            res.VideoResolution = new Resolution(vs.VideoResolution.Width, vs.VideoResolution.Height);
                            res.VideoCodec = vs.VideoCodec;
                        }
                        var asi = item as IAudioStreamInfo;
                        if (asi != null)
                        {
                            res.AudioCodec = asi.AudioCodec;
                        }
                        // Streams that match neither interface are dropped.
                        if ((asi != null) || (vs != null))
                        {
                            streams.Add(res);
                        }
                    }
                }
            }
            catch (Exception err)
            {
                // The message is handed to the receiver, while streams keeps any entries added
                // before the failure.
                error = new TextErrorMsg(err.Message);
                ProvidersManager._m.g_Log.WriteLine("QueryVideoManifest Error! " + err.ToString());
            }
            if (receiver != null)
            {
                receiver.Youtube_ReceiveStreamsList(videoID, streams, film, tag, error);
            }
        }

        public override async void QueryVideoExtInfo(YoutubeVideoID videoID, IYoutubeVideoExtInfoReceiver receiver, ERequestDetailsTag tag)
        {
            if (_CancellationTokenSource != null)
            {
                _CancellationTokenSource.Cancel();
            }
            _CancellationTokenSource = new CancellationTokenSource();
            // This stays null if the fetch or the conversion fails, and that null is what the
            // receiver then gets.
            YoutubeVideoExtInfo res = null;
            try
            {
                var video = await _Youtube.Videos.GetAsync(YoutubeExplode.Videos.VideoId.Parse(videoID.Value), _CancellationTokenSource.Token);
                res = ToYoutubeVideoExtInfo(video);
            }
            catch (Exception e)
            {
                ProvidersManager._m.g_Log.WriteLine("QueryVideoExtInfo Error! " + e.ToString());
            }
            receiver?.Youtube_ReceiveVideoExtInfo(res, tag);
        }

        /// <summary>
        /// Maps a search result to the program's video type, and the PlaylistVideo overload below
        /// does the same, field for field.
        /// </summary>
        private YoutubeVideo ToYoutubeVideo(VideoSearchResult video)
        {
            return new YoutubeVideo
            {
                Duration = video.Duration,
                Url = video.Url,
                ID = new YoutubeVideoID(video.Id),
                Author = new YoutubeAuthor(new YoutubeChannelID(video.Author.ChannelId.Value), video.Author.ChannelTitle),
                Title = video.Title,
                Thumbnails = ToThumbnailList(video.Thumbnails)
            };
        }

        /// <summary>
        /// Converts each library thumbnail, in order, into a Providers thumbnail with its width and
        /// height.
        /// </summary>
        private ThumbnailList ToThumbnailList(IReadOnlyList<YoutubeExplode.Common.Thumbnail> s)
        {
            var res = new ThumbnailList();
            foreach (var item in s)
            {
                res.Add(new Providers.YouTube.Thumbnail(item.Url, new Resolution(item.Resolution.Width, item.Resolution.Height)));
            }
            return res;
        }

        /// <summary>
        /// Adds the description, keywords, upload date and view, like and dislike counts, which the
        /// list mappings leave out.
        /// </summary>
        private YoutubeVideoExtInfo ToYoutubeVideoExtInfo(YoutubeExplode.Videos.Video video)
        {
            return new YoutubeVideoExtInfo
            {
                ID = new YoutubeVideoID(video.Id),
                Author = new YoutubeAuthor(new YoutubeChannelID(video.Author.ChannelId.Value), video.Author.ChannelTitle),
                Title = video.Title,
                Description = video.Description,
                Keywords = video.Keywords,
                UploadDate = video.UploadDate,
                Engagement = new Engagement(video.Engagement.ViewCount, video.Engagement.LikeCount, video.Engagement.DislikeCount),
                Thumbnails = ToThumbnailList(video.Thumbnails)
            };
        }

        /// <summary>
        /// Used for both channel uploads and playlist items, since both arrive as PlaylistVideo.
        /// </summary>
        private YoutubeVideo ToYoutubeVideo(PlaylistVideo video)
        {
            return new YoutubeVideo
            {
                Duration = video.Duration,
                Url = video.Url,
                ID = new YoutubeVideoID(video.Id),
                Author = new YoutubeAuthor(new YoutubeChannelID(video.Author.ChannelId.Value), video.Author.ChannelTitle),
                Title = video.Title,
                Thumbnails = ToThumbnailList(video.Thumbnails)
            };
        }
    }
}
