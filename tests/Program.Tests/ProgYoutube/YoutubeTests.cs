/*
 * Tests how the YouTube wrapper answers list, manifest and extra-info queries, both with no
 * network and with an HttpClient whose handler serves generated JSON pages. Each test first calls
 * Register, which installs a new wrapper, deletes the providers log and optionally swaps the
 * wrapper's private YoutubeClient for one built on FakeYoutube. The queries then answer on a
 * Receiver, and each Wait consumes one answer. The tests check the order and timing of list steps,
 * the final Complete count, the error objects and what ends up in the log file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using CPC.Customization;
using CPC.Engines;
using Prog.Core.MediaPlay;
using ProgYoutube;
using Providers.YouTube;
using Tools;
using VOD;
using Xunit;
using YoutubeExplode;

namespace Program.Tests.ProgYoutube
{
    // YouTube is not reachable here: the wrapper's queries fail as offline and must still answer;
    // the lists are checked against a stand-in for YouTube's web API.
    public class YoutubeTests
    {
        // Search and playlist pages of 20 videos, 100 ms each; uploads are the channel's playlist. No page past the last.
        class FakeYoutube : HttpMessageHandler
        {
            /// <summary>
            /// Number of pages that hold videos; a request for page _Pages or later gets an empty
            /// list.
            /// </summary>
            readonly int _Pages;

            public FakeYoutube(int pages)
            {
                _Pages = pages;
            }

            protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken token)
            {
                // Each request takes at least 100 ms, so the wrapper's step timing sees requests
                // that take time to answer.
                await Task.Delay(100, token);
                string body = await request.Content.ReadAsStringAsync();
                bool search = request.RequestUri.AbsolutePath.EndsWith("/search");
                var m = Regex.Match(body, search ? "\"continuation\": \"(\\d+)\"" : "\"playlistIndex\": (\\d+)");
                // A search page comes from its continuation token. A playlist page comes from the
                // playlist index, for example index 19 gives (19 + 1) / 20 = 1 and index 39 gives
                // 2. A request with neither starts at page 0.
                int page = !m.Success ? 0 : search ? int.Parse(m.Groups[1].Value) : (int.Parse(m.Groups[1].Value) + 1) / 20;
                // Page p holds videos p*20 to p*20+19, with ids padded to ten digits. With _Pages
                // = 3, pages 0 to 2 give 60 videos and page 3 is empty.
                var videos = Enumerable.Range(page * 20, page < _Pages ? 20 : 0).Select(i =>
                    "{\"" + (search ? "videoRenderer" : "playlistPanelVideoRenderer") + "\": {\"videoId\": \"v" + i.ToString("D10") + "\", " +
                    "\"navigationEndpoint\": {\"watchEndpoint\": {\"index\": " + i + "}}, \"title\": {\"simpleText\": \"Video " + i + "\"}, " +
                    "\"longBylineText\": {\"runs\": [{\"text\": \"Author\", \"navigationEndpoint\": {\"browseEndpoint\": {\"browseId\": \"UCupvZG-5ko_eiXAupbDfxWw\"}}}]}, " +
                    "\"lengthText\": {\"simpleText\": \"1:00\"}}}").ToList();
                string json;
                if (search)
                {
                    // The next page's token is added only while another page exists, so the last
                    // search page carries no continuation.
                    if (page + 1 < _Pages)
                        videos.Add("{\"continuationCommand\": {\"token\": \"" + (page + 1) + "\"}}");
                    json = "{\"contents\": [" + string.Join(", ", videos) + "]}";
                }
                else
                    json = "{\"contents\": {\"twoColumnWatchNextResults\": {\"playlist\": {\"playlist\": {\"contents\": [" + string.Join(", ", videos) + "]}}}}}";
                return new HttpResponseMessage(HttpStatusCode.OK) { Content = new StringContent(json, Encoding.UTF8, "application/json") };
            }
        }

        // The answers the wrapper gives, as the VOD lists and the film page receive them.
        class Receiver : IVideosReceiver, IVideoStreamsReceiver, IYoutubeVideoExtInfoReceiver
        {
            /// <summary>
            /// Shared by the query callbacks, which may run on other threads, so every Add on it
            /// takes the lock.
            /// </summary>
            public readonly List<string> Calls = new List<string>();
            public readonly List<int> StepTimes = new List<int>();
            /// <summary>
            /// Released once per finished answer: on Complete for lists, and on every streams or
            /// extra-info callback. Wait takes one release, so a reused Receiver needs one Wait per
            /// query.
            /// </summary>
            public readonly SemaphoreSlim Answered = new SemaphoreSlim(0);
            public TextErrorMsg Error;
            /// <summary>
            /// Starts non-null, so a later Assert.Null proves that the callback itself set null.
            /// </summary>
            public YoutubeVideoExtInfo Info = new YoutubeVideoExtInfo();

            public void Youtube_ReceiveVideoList(FilmsReceiverParams.EListStep step, List<YoutubeVideo> videos, bool firstStep, VodPath vodPath)
            {
                lock (Calls) Calls.Add(step + " " + videos.Count + (firstStep ? " first" : ""));
                // Environment.TickCount is in milliseconds, and AssertSteps compares these times.
                if (step == FilmsReceiverParams.EListStep.Step)
                    StepTimes.Add(Environment.TickCount);
                if (step == FilmsReceiverParams.EListStep.Complete)
                    Answered.Release();
            }

            public void Youtube_ReceiveStreamsList(YoutubeVideoID videoID, List<YoutubeVideoStream> streams, object film, ERequestDetailsTag tag, TextErrorMsg error)
            {
                lock (Calls) Calls.Add(videoID.Value + " " + streams.Count);
                Error = error;
                Answered.Release();
            }

            public void Youtube_ReceiveVideoExtInfo(YoutubeVideoExtInfo info, ERequestDetailsTag tag)
            {
                Info = info;
                Answered.Release();
            }

            public void Wait()
            {
                Assert.True(Answered.Wait(60000), "no answer");
            }
        }

        /// <summary>
        /// Every Register deletes this file, so a test sees only what its own queries logged.
        /// </summary>
        static string _LogFile = Path.Combine(MyFolders.GetLogsPath().GetPath(), "providers.log");

        // As WPFLoading registers it; with a stand-in for YouTube if given.
        static YoutubeBaseWrapper Register(HttpMessageHandler fakeYoutube = null)
        {
            // A new wrapper each time, so no state carries over from an earlier test.
            YoutubeManager.SetYoutubeWrapper(new YoutubeExplodeWrapper());
            GlobalCPC.bYoutubeMixedOnly = false;
            File.Delete(_LogFile);
            // Reflection replaces the wrapper's private YoutubeClient. Without a handler the
            // default client is kept, and its requests fail as offline.
            if (fakeYoutube != null)
                typeof(YoutubeExplodeWrapper).GetField("_Youtube", BindingFlags.NonPublic | BindingFlags.Instance)
                    .SetValue(YoutubeManager.g_YoutubeWrapper, new YoutubeClient(new HttpClient(fakeYoutube)));
            return YoutubeManager.g_YoutubeWrapper;
        }

        // Steps at least 700 ms apart, the first one marked, then one Complete with the whole list.
        static void AssertSteps(Receiver r, int videos)
        {
            // At least two Step calls must arrive before Complete.
            Assert.True(r.StepTimes.Count >= 2);
            Assert.StartsWith("Step ", r.Calls[0]);
            Assert.EndsWith(" first", r.Calls[0]);
            // Every Step call is counted in StepTimes, and only the first one is marked " first",
            // so exactly one Step carries the mark.
            Assert.Equal(r.StepTimes.Count, r.Calls.Count(c => c.StartsWith("Step ") && !c.EndsWith(" first")) + 1);
            Assert.Equal("Complete " + videos, r.Calls.Last());
            for (int i = 1; i < r.StepTimes.Count; i++)
                Assert.True(r.StepTimes[i] - r.StepTimes[i - 1] >= 700);
        }

        [Fact]
        public void ListsSendStepsEvery700msStopPast500AndEndWithComplete()
        {
            // The handler never runs out of pages, so the list ends only through the wrapper
            // itself. The test expects that end at 501 videos for both search and channel.
            var youtube = Register(new FakeYoutube(int.MaxValue));
            var r = new Receiver();
            youtube.QueryYoutubeSearch("news", r, null);
            r.Wait();
            AssertSteps(r, 501);

            r = new Receiver();
            youtube.QueryYoutubeChannelOrPlatlist(new YoutubeChannelID("UCupvZG-5ko_eiXAupbDfxWw"), null, r, null);
            r.Wait();
            AssertSteps(r, 501);

            // With three pages the playlist has 60 videos. The test expects it to arrive as one
            // Complete marked first, with no Step before it.
            youtube = Register(new FakeYoutube(3));
            r = new Receiver();
            youtube.QueryYoutubeChannelOrPlatlist(null, new YoutubePlaylistID("PLOU2XLYxmsIKC8eODk_RNCWv3fBcLvMMy"), r, null);
            r.Wait();
            Assert.Equal(new[] { "Complete 60 first" }, r.Calls);
            // A query that succeeds leaves no providers log.
            Assert.False(File.Exists(_LogFile));
        }

        [Fact]
        public void ListsOfflineEndWithOneEmptyCompleteAndLogTheError()
        {
            var youtube = Register();
            var r = new Receiver();

            // One Receiver serves all three queries, so Calls accumulates one "Complete 0 first"
            // entry per query.
            youtube.QueryYoutubeSearch("news", r, new VodPath());
            r.Wait();
            Assert.Equal(new[] { "Complete 0 first" }, r.Calls);
            Assert.Contains("QueryYoutubeSearch Error!", File.ReadAllText(_LogFile));

            youtube.QueryYoutubeChannelOrPlatlist(new YoutubeChannelID("UCupvZG-5ko_eiXAupbDfxWw"), null, r, null);
            r.Wait();
            youtube.QueryYoutubeChannelOrPlatlist(null, new YoutubePlaylistID("PLOU2XLYxmsIKC8eODk_RNCWv3fBcLvMMy"), r, null);
            r.Wait();
            Assert.Equal(new[] { "Complete 0 first", "Complete 0 first", "Complete 0 first" }, r.Calls);
            Assert.Contains("QueryYoutubeChannelOrPlatlist Error!", File.ReadAllText(_LogFile));
        }

        [Fact]
        public void ManifestOfflineOrBadIdGivesNoStreamsAndTheError()
        {
            var youtube = Register();
            var r = new Receiver();

            youtube.QueryVideoManifest(new YoutubeVideoID("dQw4w9WgXcQ"), r, null, default(ERequestDetailsTag));
            r.Wait();
            Assert.Equal(new[] { "dQw4w9WgXcQ 0" }, r.Calls);
            Assert.NotNull(r.Error);
            Assert.Contains("QueryVideoManifest Error!", File.ReadAllText(_LogFile));

            // Calls already holds the first answer, so the second answer is read at index 1. The
            // error text comes from the client's check of the video id.
            youtube.QueryVideoManifest(new YoutubeVideoID("bad id!"), r, null, default(ERequestDetailsTag));
            r.Wait();
            Assert.Equal("bad id! 0", r.Calls[1]);
            Assert.Equal("Invalid YouTube video ID or URL 'bad id!'.", r.Error.Text);
        }

        [Fact]
        public void ExtInfoOfflineOrBadIdGivesNullAndLogs()
        {
            var youtube = Register();
            var r = new Receiver();

            youtube.QueryVideoExtInfo(new YoutubeVideoID("bad id!"), r, default(ERequestDetailsTag));
            r.Wait();
            Assert.Null(r.Info);
            Assert.Contains("Invalid YouTube video ID or URL 'bad id!'.", File.ReadAllText(_LogFile));

            // Reset to non-null so the second query must set null again for the assertion to mean
            // anything.
            r.Info = new YoutubeVideoExtInfo();
            youtube.QueryVideoExtInfo(new YoutubeVideoID("dQw4w9WgXcQ"), r, default(ERequestDetailsTag));
            r.Wait();
            Assert.Null(r.Info);
            Assert.Contains("QueryVideoExtInfo Error!", File.ReadAllText(_LogFile));
        }
    }
}
