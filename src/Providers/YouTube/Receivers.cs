/*
 * Callback interfaces a YouTube client calls back with results: a page of a video list, a video's
 * streams, or a video's details, each with the context the query passed in.
 */
using System.Collections.Generic;
using CPC.Engines;
using Prog.Core.MediaPlay;
using VOD;

namespace Providers.YouTube
{
    // Who gets the answers of YoutubeBaseWrapper's queries.
    public interface IVideosReceiver
    {
        void Youtube_ReceiveVideoList(FilmsReceiverParams.EListStep step, List<YoutubeVideo> videos, bool firstStep, VodPath vodPath);
    }

    public interface IVideoStreamsReceiver
    {
        /// <summary>
        /// The streams arrive with an error message; film and tag have the same types
        /// QueryVideoManifest takes.
        /// </summary>
        void Youtube_ReceiveStreamsList(YoutubeVideoID videoID, List<YoutubeVideoStream> streams, object film, ERequestDetailsTag tag, TextErrorMsg error);
    }

    public interface IYoutubeVideoExtInfoReceiver
    {
        void Youtube_ReceiveVideoExtInfo(YoutubeVideoExtInfo info, ERequestDetailsTag tag);
    }
}
