using System;
using System.Collections.Generic;
using System.Drawing;
using Lantedor.Concurrency;
using Lantedor.EventHandlerExtentions;
using Lantedor.Media.Core.IPC.Sharing;
using Lantedor.Media.Events;
using Lantedor.Media.Rendering.Outputs;
using Lantedor.Media.Rendering.Sinks;
using Lantedor.VideoSurveillance.Common;
using Lantedor.VideoSurveillance.Common.Definitions;

namespace Lantedor.Sdk.Media.Extension.Engines
{
    using System.Windows;

    /// <summary>
    /// Output that draws nothing itself. It only turns statistics updates into FrameRendered
    /// events.
    /// </summary>
    class ExtensionOutput : IMediaOutput
    {
        protected virtual void Dispose()
        {
        }

        /// <summary>
        /// Iterator body, so Dispose runs only when the caller first enumerates the callflow.
        /// </summary>
        public IEnumerator<IContinuation> DisposeCallflow()
        {
            Dispose();
            yield break;
        }

        public event EventHandler<FrameReceivedEventArgs> FrameRendered;

        public void Initialize()
        {
        }

        public void PushToOutput(SinkBuffer sinkBuffer)
        {
            // Buffers that do not hold a StatisticsUpdate are dropped without raising anything.
            var statisticsUpdate = sinkBuffer.Data as StatisticsUpdate;
            if (statisticsUpdate != null)
            {
                this.FrameRendered.Raise(this, new FrameReceivedEventArgs(statisticsUpdate.Timestamp, statisticsUpdate.IsKeyFrame, statisticsUpdate.Generation, FrameKind.SdkExtension));
            }
        }

        public void Reset()
        {
        }
    }

    /// <summary>
    /// Adapts the player engine to IVideoOutput. Sizing, view window, visibility and snapshots are
    /// all forwarded to the engine.
    /// </summary>
    sealed class ExtensionVideoOutput : ExtensionOutput, IVideoOutput
    {
        readonly ExtensionVideoPlayerEngine m_videoPlayerEngine;

        public bool HasSoftwareTransformation
        {
            get { return false; }
        }

        internal ExtensionVideoOutput(ExtensionVideoPlayerEngine videoPlayerEngine)
            : base()
        {
            m_videoPlayerEngine = videoPlayerEngine;
            // The engine's event holds a reference to this output until Dispose unsubscribes.
            m_videoPlayerEngine.VideoDimensionRefreshed += OnDimensionRefreshed;
        }

        void OnDimensionRefreshed(object sender, VideoDimensionRefreshedEventArgs e)
        {
            Dimensions = e;
            DimensionRefresh.Raise(this, e);
        }

        /// <summary>
        /// Null until the engine raises its first dimension refresh.
        /// </summary>
        public VideoDimensionRefreshedEventArgs Dimensions { get; private set; }

        public event EventHandler<VideoDimensionRefreshedEventArgs> DimensionRefresh;

        /// <summary>
        /// Handlers are discarded, so this event never fires. The same holds for
        /// ImageTransformationInfoReceived.
        /// </summary>
        public event EventHandler<RendererChangeEventArgs> RendererChange
        {
            add { }
            remove { }
        }

        public Size OutputSize
        {
            get { return m_videoPlayerEngine.ViewSize; }
        }

        /// <summary>
        /// Raised when image transformation info is received from the engine.
        /// </summary>
        public event EventHandler<ImageTransformationInfoEventArgs> ImageTransformationInfoReceived
        {
            add { }
            remove { }
        }

        protected override void Dispose()
        {
            m_videoPlayerEngine.VideoDimensionRefreshed -= OnDimensionRefreshed;
        }

        /// <summary>
        /// Does nothing for now
        /// </summary>
        /// <param name="enabled"></param>
        public void ApplyRenderingTransformations(bool enabled)
        {
        }

        /// <summary>
        /// Clears the video view window.
        /// </summary>
        public void ClearViewWindow()
        {
            m_videoPlayerEngine.ClearViewWindow();
        }

        /// <summary>
        /// Hides the video playing by the extension
        /// </summary>
        public void Hide()
        {
            m_videoPlayerEngine.CleanVideoContainer();
        }

        /// <summary>
        /// Sets the expected size of the output.
        /// </summary>
        /// <param name="outputSize"></param>
        public void SetExpectedOutputSize(Size outputSize)
        {
            m_videoPlayerEngine.ViewSize = outputSize;
        }

        /// <summary>
        /// Sets the view Window
        /// </summary>
        /// <param name="viewWindow"></param>
        /// <param name="applyTransformation">Is ignored</param>
        public void SetViewWindow(IViewWindow viewWindow, bool applyTransformation)
        {
            // Blocks until the engine has applied the view window, by calling End right after
            // Begin.
            var result = m_videoPlayerEngine.BeginSetViewWindow(viewWindow, null, null);
            m_videoPlayerEngine.EndSetViewWindow(result);
        }

        /// <summary>
        /// Shows the video in the video extension player
        /// </summary>
        public void Show()
        {
            m_videoPlayerEngine.PrepareVideoContainer();
        }

        /// <summary>
        /// Does nothing.
        /// </summary>
        public void ClearVideo()
        {
        }

        /// <summary>
        /// Returns an image of the video at a given sample time.
        /// </summary>
        /// <param name="applyZoomToSnapShot">Specify if the snapshot shoud apply the zoom</param>
        public Bitmap SnapShot(bool applyZoomToSnapShot)
        {
            return m_videoPlayerEngine.SnapShot(applyZoomToSnapShot);
        }

        public void SetTransformation(Lantedor.VideoSurveillance.Common.Enumerations.IRenderingTransformationData transformationData)
        {
        }
    }
}
