using System.Threading;
using CPC.Engines;
using Prog.Core.MediaPlay;
using VOD;

namespace Providers.YouTube
{
    // A YouTube client: video lists, a video's streams and its details, handed to the receivers.
    public abstract class YoutubeBaseWrapper
    {
        // The running query's cancellation: a new query cancels the one before.
        protected CancellationTokenSource _CancellationTokenSource;

        public abstract bool IsSupported();

        public abstract void QueryYoutubeChannelOrPlatlist(YoutubeChannelID chid, YoutubePlaylistID plid, IVideosReceiver receiver, VodPath vodPath);

        public abstract void QueryYoutubeSearch(string searchLine, IVideosReceiver receiver, VodPath vodPath);

        public abstract void QueryVideoManifest(YoutubeVideoID videoID, IVideoStreamsReceiver receiver, object film, ERequestDetailsTag tag);

        public abstract void QueryVideoExtInfo(YoutubeVideoID videoID, IYoutubeVideoExtInfoReceiver receiver, ERequestDetailsTag tag);
    }
}
