/*
 * Tests of the libVLC player code. The audio device list from the platform code must match the
 * output devices of libVLC's own MediaPlayer. The discoverer's Start on "lan" must fail here and
 * never call back. The log file must take libvlc's messages at the Normal level and not at Off.
 * The log tests change static state (the log level and LibVlcApiManager) and set it back before
 * they return.
 */
using System.IO;
using System.Threading;
using CommonAllPlayers.LibVlcPlayer;
using CPC.Engines.Settings;
using LibVLCSharp.Shared;
using Tools;
using Xunit;

namespace Program.Tests.CommonAllPlayers
{
    public class LibVlcTests
    {
        [Fact]
        public void AudioDevicesAreLibVlcsOwn()
        {
            UIC.PlatformDepended.ILibVlc api = new LibVlcPlatformDepended();
            var devices = api.LibVlc_GetAudioDevices();

            using (var libVLC = new LibVLC())
            using (var player = new MediaPlayer(libVLC))
            {
                // The counts must match, and the dictionary maps each DeviceIdentifier to that
                // device's Description.
                Assert.Equal(player.AudioOutputDeviceEnum.Length, devices.Count);
                foreach (var device in player.AudioOutputDeviceEnum)
                    Assert.Equal(device.Description, devices[device.DeviceIdentifier]);
            }
        }

        [Fact]
        public void DiscovererWithoutDaemonFailsAndStopsCleanly()
        {
            var discoverer = new LibVlcDiscoverer();
            bool called = false;
            // Start returns false, and Stop after a failed Start must not run the callback.
            Assert.False(discoverer.Start("lan", list => called = true));
            discoverer.Stop();
            Assert.False(called);
        }

        // The log once it holds the awaited text (libvlc may write it after the error event), or after 5 s.
        static string PlayMissingFileAndReadLog(int logLevel, string awaited = null)
        {
            CpcEnginesOptions.LogEnabled = logLevel;
            LibVlcApiManager._Log = null;
            string logFile = Path.Combine(MyFolders.GetLogsPath().GetPath(), "libvlc.log");
            // The old log is deleted so that only this run's lines are read.
            File.Delete(logFile);

            var libVLC = LibVlcApiManager.GetLib();
            // The log level's number is part of the file name, so each test looks only for its own
            // line.
            using (var media = new Media(libVLC, $"file:///no/such/film{logLevel}.ts", FromType.FromLocation))
            using (var player = new MediaPlayer(media))
            using (var failed = new ManualResetEventSlim())
            {
                // libvlc logs why the input can't be opened before it reports the error.
                player.EncounteredError += (s, e) => failed.Set();
                player.Play();
                // The test fails if no error arrives within 5 s.
                Assert.True(failed.Wait(5000));
                player.Stop();
            }
            // This polls up to 100 times at 50 ms, 5 s in all. With no awaited text it does not
            // wait.
            for (int i = 0; awaited != null && i < 100 && !(File.Exists(logFile) && File.ReadAllText(logFile).Contains(awaited)); i++)
                Thread.Sleep(50);
            // Free and the Off level put the shared static state back for the next test.
            LibVlcApiManager.Free();
            CpcEnginesOptions.LogEnabled = ELogLevel.Off;
            return File.Exists(logFile) ? File.ReadAllText(logFile) : "";
        }

        [Fact]
        public void LogWritesLibVlcMessagesFromNormal()
        {
            string film = $"no/such/film{ELogLevel.Normal}.ts";
            Assert.Contains(film, PlayMissingFileAndReadLog(ELogLevel.Normal, film));
        }

        /// <summary>
        /// No awaited text is passed, so the helper reads the log without polling, and only this
        /// test's file name is checked.
        /// </summary>
        [Fact]
        public void LogStaysEmptyBelowNormal()
        {
            // (a line of an earlier libvlc may still come)
            Assert.DoesNotContain($"film{ELogLevel.Off}.ts", PlayMissingFileAndReadLog(ELogLevel.Off));
        }
    }
}
