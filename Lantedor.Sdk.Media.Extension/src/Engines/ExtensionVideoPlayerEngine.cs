using System;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Controls;
using Lantedor.Media.Core;
using Lantedor.Media.Core.IPC.Sharing;
using Lantedor.Media.Rendering.Sinks;
using Lantedor.Media.Video;
using Lantedor.Sdk.Media.Extension.Contract;
using Lantedor.Sdk.Media.Extension.Video;
using Lantedor.Sdk.Media.Video;
using Lantedor.VideoSurveillance.Common;
using Events = Lantedor.Media.Events;

namespace Lantedor.Sdk.Media.Extension.Engines
{
    /// <summary>
    /// The media player's video engine over a video extension: player commands go to the extension when its
    /// capabilities allow them, and the extension's frames and dimensions come back as the player's.
    /// </summary>
    internal sealed class ExtensionVideoPlayerEngine : ExtensionVideoEngineBase<IVideoExtension>, IVideoPlayerEngine
    {
        private readonly EngineSink m_sink = new EngineSink();
        /// <summary>The Canvas the extension draws on; held as object so that the engine loads where WPF is missing (Mono).</summary>
        private object m_renderingSurface;
        private int m_generation;

        public ExtensionVideoPlayerEngine(IVideoExtension extension, ExtensionSession session)
            : base(extension, session, ReadCapabilities(extension))
        {
        }

        /// <summary>Raised with the extension's video dimensions.</summary>
        public event EventHandler<Events.VideoDimensionRefreshedEventArgs> VideoDimensionRefreshed;

        /// <summary>What goes to the hosting process: a frame statistics buffer for each frame the extension renders.</summary>
        public IMediaSink Sink => m_sink;

        /// <summary>The number of buffers handed to the hosting process.</summary>
        public int BuffersToHost => m_sink.Count;

        /// <summary>The size of the extension's view.</summary>
        public System.Windows.Size ViewSize
        {
            get => Extension == null ? System.Windows.Size.Empty : new System.Windows.Size(Extension.ViewSize.Width, Extension.ViewSize.Height);
            set
            {
                if (Can(Events.VideoFeedCapabilities.ViewSize) && !value.IsEmpty)
                {
                    Extension.ViewSize = new MediaSize((int)Math.Round(value.Width), (int)Math.Round(value.Height));
                }
            }
        }

        /// <summary>Starts the extension on the player's streams and rendering surface.</summary>
        public bool Initialize(IMediaPlayerConfiguration configuration)
        {
            var parameters = ReadExtensionsParameters(configuration);
            m_renderingSurface = parameters.RenderingSurface;
            return Extension.EndInitialize(Extension.BeginInitialize(new Sdk.Media.Video.InitializationParameters(parameters), null, null));
        }

        public void Play()
        {
            if (Can(Events.VideoPlaybackCapabilities.Play))
            {
                Extension.Resume();
            }
        }

        public void Pause()
        {
            if (Can(Events.VideoPlaybackCapabilities.Pause))
            {
                Extension.Pause();
            }
        }

        public void Stop()
        {
            if (Can(Events.VideoPlaybackCapabilities.Stop))
            {
                Extension.Stop();
            }
        }

        public Bitmap SnapShot(bool applyZoomToSnapShot)
        {
            return Can(Events.VideoFeedCapabilities.Snapshot) ? Extension.SaveSnapshot(new SnapshotParameters { ApplyZoom = applyZoomToSnapShot }) : null;
        }

        public void ClearViewWindow()
        {
            if (Can(Events.VideoFeedCapabilities.DigitalZoom))
            {
                Extension.ClearDigitalZoom();
            }
        }

        public IAsyncResult BeginSetViewWindow(IViewWindow viewWindow, AsyncCallback callback, object state)
        {
            var completion = new TaskCompletionSource<bool>(state);
            try
            {
                bool applied = viewWindow != null && Can(Events.VideoFeedCapabilities.DigitalZoom);
                if (applied)
                {
                    Extension.SetDigitalZoom(viewWindow.Left, viewWindow.Top, viewWindow.Width, viewWindow.Height);
                }
                completion.SetResult(applied);
            }
            catch (Exception exception)
            {
                completion.SetException(exception);
            }

            callback?.Invoke(completion.Task);
            return completion.Task;
        }

        public bool EndSetViewWindow(IAsyncResult asyncResult)
        {
            return ((Task<bool>)asyncResult).GetAwaiter().GetResult();
        }

        /// <summary>Shows the surface the extension draws on.</summary>
        public void PrepareVideoContainer()
        {
            if (m_renderingSurface is Canvas canvas)
            {
                canvas.Visibility = System.Windows.Visibility.Visible;
            }
        }

        /// <summary>Hides and clears the surface the extension draws on.</summary>
        public void CleanVideoContainer()
        {
            if (m_renderingSurface is Canvas canvas)
            {
                canvas.Visibility = System.Windows.Visibility.Collapsed;
                canvas.Children.Clear();
            }
        }

        public override void AttachExtension()
        {
            Extension.VideoDimensionRefreshed += OnVideoDimensionRefreshed;
            Extension.FrameRender += OnFrameRender;
            Extension.Reinitialize += OnReinitialize;
        }

        public override void DetachExtension()
        {
            Extension.VideoDimensionRefreshed -= OnVideoDimensionRefreshed;
            Extension.FrameRender -= OnFrameRender;
            Extension.Reinitialize -= OnReinitialize;
        }

        protected override void OnDispose()
        {
            Session?.Unload(Extension);
        }

        private static VideoExtensionCapabilitySet ReadCapabilities(IVideoExtension extension)
        {
            Guard.ArgumentNotNull(extension, nameof(extension));
            var capabilitySet = new VideoExtensionCapabilitySet();
            capabilitySet.FillInExtensionCapabilities(EnumerationConverter<Events.VideoPlaybackCapabilities>.ConvertToInternal(extension.VideoPlaybackCapabilities));
            capabilitySet.FillInExtensionCapabilities(EnumerationConverter<Events.VideoFeedCapabilities>.ConvertToInternal(extension.VideoFeedCapabilities));
            capabilitySet.FillInExtensionCapabilities(EnumerationConverter<Events.VideoMetadataCapabilities>.ConvertToInternal(extension.VideoMetadataCapabilities));
            return capabilitySet;
        }

        private void OnVideoDimensionRefreshed(object sender, Sdk.Media.Video.VideoDimensionRefreshedEventArgs e)
        {
            VideoDimensionRefreshed?.Invoke(this, new Events.VideoDimensionRefreshedEventArgs(e.Width, e.Height));
        }

        private void OnFrameRender(object sender, Sdk.Media.Video.FrameReceivedEventArgs e)
        {
            m_sink.Push(new SinkBuffer(new StatisticsUpdate { Timestamp = e.Timestamp, IsKeyFrame = e.IsKeyFrame, Generation = m_generation }));
        }

        private void OnReinitialize(object sender, EventArgs e)
        {
            // A new generation of frames starts: the outputs tell them from the frames before.
            m_generation++;
        }

        /// <summary>Counts the buffers handed to the hosting process (which is not here).</summary>
        private sealed class EngineSink : IMediaSink
        {
            private int m_count;

            public int Count => m_count;

            public void Push(SinkBuffer buffer) => System.Threading.Interlocked.Increment(ref m_count);
        }
    }
}
