/*
 * Tests the video player engine that ExternalMediaFactory builds around TestVideo, an extension
 * that records its calls and can raise dimension and frame events on demand. The engine must
 * forward only the commands the extension's capabilities allow, and pass its dimension events on
 * to the media output. It must also accept an expected output size, count rendered frames and,
 * when disposed, remove its extension from the session. The test reaches the extension through the
 * session that ExtensionSessionProvider.Instance keeps for the engine's identifier, and never
 * calls Initialize on the engine.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Lantedor.Media.Core;
using Lantedor.Media.Core.MediaPlayer;
using Lantedor.Media.MediaExtensions;
using Lantedor.Media.Rendering.Outputs;
using Lantedor.Sdk.Media.Extension.Common;
using Lantedor.Sdk.Media.Extension.Contract;
using Lantedor.Sdk.Media.Extension.Engines;
using Lantedor.Sentinel.Common.Config.Enumerations;
using Lantedor.Sdk.Media.Extension.Video;
using Lantedor.Sdk.Media.Video;
using Xunit;
using Events = Lantedor.Media.Events;

namespace Lantedor.Sdk.Media.Extension.Tests
{
    public class VideoEngineTests
    {
        /// <summary>A video extension that can pause and resize its view but not play or stop; it records the calls it gets.</summary>
        public sealed class TestVideo : IVideoExtension
        {
            /// <summary>
            /// Names of the player commands the engine forwarded, in call order.
            /// </summary>
            public readonly List<string> Calls = new List<string>();
            public string FriendlyName { get; set; }
            public IHostingContext HostingContext { get; set; }
            public event EventHandler<ErrorEventArgs> ErrorOccured;
            public event EventHandler Reinitialize;
            public event EventHandler<PlayModeChangedEventArgs> PlayingModeChange;
            public event EventHandler<BufferingProgressChangedEventArgs> BufferingProgress;
            public event EventHandler<PlayerStateChangeEventArgs> PlayerStateChange;
            public event EventHandler<FrameReceivedEventArgs> FrameRender;
            public event EventHandler Start;
            public event EventHandler<AverageKeyFramesIntervalRefreshedEventArgs> AverageKeyFrameIntervalRefreshed;
            public event EventHandler<BitRateRefreshedEventArgs> BitRateRefreshed;
            public event EventHandler<FrameRateRefreshedEventArgs> FrameRateRefreshed;
            public event EventHandler<RtpPacketsLostRefreshedEventArgs> PacketsLostRefreshed;
            public event EventHandler<VideoDimensionRefreshedEventArgs> VideoDimensionRefreshed;
            /// <summary>
            /// Pause is the only playback capability, so engine Play and Stop must not be
            /// forwarded.
            /// </summary>
            public Video.VideoPlaybackCapabilities VideoPlaybackCapabilities => Video.VideoPlaybackCapabilities.Pause;
            public Video.VideoFeedCapabilities VideoFeedCapabilities => Video.VideoFeedCapabilities.ViewSize | Video.VideoFeedCapabilities.FrameRender;
            public Video.VideoMetadataCapabilities VideoMetadataCapabilities => Video.VideoMetadataCapabilities.None;
            public DateTime LastRenderedFrameTime => default;
            public double PlaySpeed => 1;
            public PlayerState PlayerState => PlayerState.Playing;
            public MediaSize ViewSize { get; set; }
            public void InitializeExtension() { }
            public IAsyncResult BeginInitialize(InitializationParameters parameters, AsyncCallback callback, object state) => System.Threading.Tasks.Task.FromResult(true);
            public bool EndInitialize(IAsyncResult asyncResult) => true;
            public List<DateTimeRange> GetBufferBoundaries() => new List<DateTimeRange>();
            public void Pause() => Calls.Add("Pause");
            public void ShowNextFrame() => Calls.Add("ShowNextFrame");
            public void ShowPreviousFrame() => Calls.Add("ShowPreviousFrame");
            public void ReceiveFrameTime(DateTime frameTime) { }
            public void Resume() => Calls.Add("Resume");
            public void Seek(DateTime seekTime, double playSpeed) => Calls.Add("Seek");
            public void Stop() => Calls.Add("Stop");
            public IAsyncResult BeginGetPlaybackSequenceList(DateTimeRange range, AsyncCallback callback, object state) => null;
            public List<DateTimeRange> EndGetPlaybackSequenceList(IAsyncResult asyncResult) => null;
            public void PlayLive() => Calls.Add("PlayLive");
            public void SetPlaySpeed(double playSpeed) => Calls.Add("SetPlaySpeed");
            public void ClearDigitalZoom() => Calls.Add("ClearDigitalZoom");
            public void SetDigitalZoom(int left, int top, int width, int height) => Calls.Add("SetDigitalZoom");
            public Bitmap SaveSnapshot(SnapshotParameters parameters) { Calls.Add("SaveSnapshot"); return null; }
            /// <summary>
            /// Raises the dimension event that the output is expected to pass on as
            /// DimensionRefresh.
            /// </summary>
            public void RaiseDimensions(int width, int height) => VideoDimensionRefreshed?.Invoke(this, new VideoDimensionRefreshedEventArgs(width, height));
            /// <summary>
            /// Raises one rendered frame, which the engine should count in BuffersToHost.
            /// </summary>
            public void RaiseFrame() => FrameRender?.Invoke(this, new FrameReceivedEventArgs(DateTime.UtcNow, true));
            public void Dispose() { }
        }

        private sealed class Contract : IExtensionContract
        {
            public string Scheme => "vid";
            public IEnumerable<ExtensionMapping> ExtensionMappings { get; } = new[]
            {
                new ExtensionMapping { MediaExtensionType = typeof(IVideoExtension), ClientImplementation = typeof(TestVideo), HostingCapability = HostingCapabilities.Locally },
            };
            public bool IsDispatcherThreadRequired => false;
            public bool IsSpecificUri(Uri source) => true;
            public void Dispose() { }
        }

        private sealed class Configuration : IMediaPlayerConfiguration
        {
            /// <summary>
            /// Configuration for CreateMediaOutput; StretchVideoToTile and the live usage are the
            /// only values set beyond the defaults.
            /// </summary>
            public MediaContext MediaContext { get; } = new MediaContext("tile-1");
            public StreamSpecifications StreamSpecifications { get; } = new StreamSpecifications();
            public RenderingSpecifications RenderingSpecifications { get; } = new RenderingSpecifications { StretchVideoToTile = true };
            public Lantedor.Media.MediaUsage Usage => Lantedor.Media.MediaUsage.Live;
        }

        [Fact]
        public void Video_engine_passes_on_only_what_the_extension_can_do_and_reports_its_video()
        {
            var factory = new ExternalMediaFactory("vid");
            var contract = new Contract();
            factory.AddContract(contract);
            var id = new MediaExtensionIdentifier();
            // The identifier ties the engine to the session fetched on the next line.
            var engine = (ExtensionVideoPlayerEngine)factory.CreateVideoEngine(new Uri("vid://camera/1"), "Camera 1", null, id);
            // false returns the existing session for this identifier, the one that holds the
            // engine's extension.
            var session = ExtensionSessionProvider.Instance.GetSession(id, null, contract, false);
            var configuration = new Configuration();
            // Initialize(configuration) gives the extension a WPF canvas: it can't run under Mono.
            var extension = (TestVideo)session.Extensions[0];

            // Of these calls only Pause is within the extension's capabilities, so Calls ends up
            // holding just Pause.
            engine.Pause();
            engine.Play();
            engine.Stop();
            // SnapShot returns null, and no SaveSnapshot call is recorded.
            Assert.Null(engine.SnapShot(false));
            Assert.Equal(new[] { "Pause" }, extension.Calls);

            // The video output is composite, and its first inner output is the one tied to the
            // extension.
            var output = (IVideoOutput)factory.CreateMediaOutput(engine, configuration, StreamingType.Video);
            var sizes = new List<string>();
            output.DimensionRefresh += (s, e) => sizes.Add($"{e.Width}x{e.Height}");
            // A 640 by 480 dimension event from the extension reaches the output's
            // DimensionRefresh as 640x480.
            extension.RaiseDimensions(640, 480);
            Assert.Equal(new[] { "640x480" }, sizes);

            ((ExtensionVideoOutput)((CompositeVideoOutput)output).Outputs[0]).SetExpectedOutputSize(new System.Windows.Size(320, 240));
            // The expected size set on the inner output is what the composite reports as
            // OutputSize.
            Assert.Equal(new System.Windows.Size(320, 240), output.OutputSize);

            extension.RaiseFrame();
            // One frame event counts as one buffer sent to the host.
            Assert.Equal(1, engine.BuffersToHost);

            engine.Dispose();
            // Disposing the engine takes its extension out of the session.
            Assert.Empty(session.Extensions);
        }
    }
}
