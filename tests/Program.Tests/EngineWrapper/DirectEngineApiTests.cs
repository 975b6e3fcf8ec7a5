using System;
using System.Collections.Generic;
using System.Threading;
using BaseEngine;
using BaseEngine.VideoSurface;
using BaseTypes;
using CPC.Customization;
using CPC.Engines.ProgEngine;
using CPC.Engines.Settings;
using EngineWrapper.ProgEngine;
using Tools;
using Xunit;

namespace Program.Tests.EngineWrapper
{
    // The engine bridge over the engine stand-in, built as the WPF start builds it.
    public class DirectEngineApiTests : IDisposable
    {
        readonly IEnginePlatformApi _Api;

        public DirectEngineApiTests()
        {
            GlobalCPC.IsProgDVBEnginePossible = true;
            // This replaces the static default, so code that reads g_DefaultEnginePlatformApi gets
            // this bridge. The log path is empty when there is no logs folder.
            EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi = new EnginePlatformApiCPCImp(
                new DirectEngineAPI(new DirectEngineApiBackApiOwner(), MyFolders.GetLogsPath()?.GetPath() ?? "", CpcEnginesOptions.LogEnabled));
            _Api = EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi.OsWrapper;
        }

        public void Dispose()
        {
            _Api.EnAPI_Stop();
            _Api.EnAPI_UnregistrationBackApi();
            GlobalCPC.IsProgDVBEnginePossible = false;
        }

        void PreinitAndStart()
        {
            // Both calls must return true before any graph call.
            Assert.True(_Api.EnAPI_Preinit(false, "", false, false, false, 0, "", true, false));
            Assert.True(_Api.EnAPI_Start(false));
        }

        GraphID SetChannel(string channel, out bool changed)
        {
            // This always uses the current graph with normal user input.
            return _Api.EnAPI_SetChannel(GraphID.Current(), channel, "", "", 0, ESetChildChannelMode.NormalUserInput, 0, 1, out changed);
        }

        [Fact]
        public void SetChannelGivesTheGraphAndTheEngineEventsReachTheListeners()
        {
            var sizes = new List<string>();
            var inited = new ManualResetEventSlim();
            GraphID initedGraph = GraphID.Invalid();
            // Each size event is recorded as "graph:WxH X:Y", so the whole list can be compared at
            // once.
            Action<GraphID, int, int, Ratio, bool> onSize = (g, w, h, r, b) => sizes.Add($"{g.UnsafeID}:{w}x{h} {r.X}:{r.Y}");
            Action<GraphID> onInit = g => { initedGraph = g; inited.Set(); };
            EngineEvents.VideoSizeChanged += onSize;
            EngineEvents.InitRender += onInit;
            try
            {
                PreinitAndStart();
                bool changed;
                GraphID graph = SetChannel("ch=1;freq=11766", out changed);
                Assert.True(changed);
                // The graph ID lies between 1 and 65535.
                Assert.True(graph.UnsafeID > 0 && graph.UnsafeID < 65536);
                Assert.Equal("ch=1;freq=11766", _Api.EnAPI_Graph_GetChannel(graph));
                // This is checked right after SetChannel with no wait, so the single 720x576 4:3
                // size event arrives before SetChannel returns. InitRender may come later, hence
                // the wait below.
                Assert.Equal(new[] { graph.UnsafeID + ":720x576 4:3" }, sizes);
                Assert.True(inited.Wait(5000));
                Assert.Equal(graph, initedGraph);

                // The same channel string gives the same graph with changed false. A new string
                // keeps the graph and gives changed true.
                Assert.Equal(graph, SetChannel("ch=1;freq=11766", out changed));
                Assert.False(changed);
                Assert.Equal(graph, SetChannel("ch=2", out changed));
                Assert.True(changed);
                Assert.Equal("ch=2", _Api.EnAPI_Graph_GetChannel(GraphID.Current()));
            }
            finally
            {
                // EngineEvents is static, so the handlers are removed even when an assertion
                // fails.
                EngineEvents.VideoSizeChanged -= onSize;
                EngineEvents.InitRender -= onInit;
            }
        }

        [Fact]
        public void PlaysAFilePausesStopsAndUnregisters()
        {
            int sizes = 0;
            Action<GraphID, int, int, Ratio, bool> onSize = (g, w, h, r, b) => sizes++;
            EngineEvents.VideoSizeChanged += onSize;
            try
            {
                PreinitAndStart();
                Assert.True(_Api.EnAPI_PlaybackFile("/media/film.ts", false, TimeSpan.FromSeconds(30)));
                GraphID graph = GraphID.Current();
                Assert.Equal("/media/film.ts", _Api.EnAPI_Graph_GetChannel(graph));
                Assert.False(_Api.EnAPI_Graph_IsPaused(graph));
                // Pause toggles. The first call pauses, the second resumes, and both return true.
                Assert.True(_Api.EnAPI_Graph_Pause(graph));
                Assert.True(_Api.EnAPI_Graph_IsPaused(graph));
                Assert.True(_Api.EnAPI_Graph_Pause(graph));
                Assert.False(_Api.EnAPI_Graph_IsPaused(graph));

                _Api.EnAPI_StopChannel(graph);
                // After StopChannel the graph has no channel, and Pause on it returns false.
                Assert.Null(_Api.EnAPI_Graph_GetChannel(graph));
                Assert.False(_Api.EnAPI_Graph_Pause(graph));
                _Api.EnAPI_Stop();
                // After Stop, unregistering returns true, and Start works again without another
                // Preinit.
                Assert.True(_Api.EnAPI_UnregistrationBackApi());

                Assert.True(_Api.EnAPI_Start(false));
                Assert.True(_Api.EnAPI_PlaybackFile("/media/film.ts", false, TimeSpan.Zero));
                // The count covers both playbacks, so only one of them raised a size event.
                Assert.Equal(1, sizes);
            }
            finally
            {
                EngineEvents.VideoSizeChanged -= onSize;
            }
        }

        [Fact]
        public void WithoutTheEngineTheCheckedCallsDoNothing()
        {
            PreinitAndStart();
            bool changed;
            GraphID graph = SetChannel("ch1", out changed);
            // With the flag off, the checked calls return null or false.
            GlobalCPC.IsProgDVBEnginePossible = false;

            Assert.Null(_Api.GetAboutEngineInfo());
            Assert.False(_Api.EnAPI_Graph_Select(graph));
            Assert.False(_Api.EnAPI_Graph_Close(graph));
            // GetChannel still answers while the flag is off.
            Assert.Equal("ch1", _Api.EnAPI_Graph_GetChannel(graph));

            GlobalCPC.IsProgDVBEnginePossible = true;
            // With the flag back on, Close succeeds and the graph loses its channel.
            Assert.True(_Api.EnAPI_Graph_Close(graph));
            Assert.Null(_Api.EnAPI_Graph_GetChannel(graph));
        }
    }
}
