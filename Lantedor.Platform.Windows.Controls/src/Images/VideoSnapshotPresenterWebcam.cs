namespace Lantedor.Platform.Windows.Controls.Images
{
    using System;
    using System.Windows.Controls;
    using Lantedor.Sentinel.Resources;

    /// <summary>
    /// Specializied class for webcam snapshot presenter.
    /// </summary>
    public class VideoSnapshotPresenterWebcam : VideoSnapshotPresenter
    {
        /// <summary>
        /// Shared by every presenter instance, so one capture control serves all dialogs and is
        /// created once per process.
        /// </summary>
        static readonly IWebCamCaptureControl m_videoSource;

        static VideoSnapshotPresenterWebcam()
        {
            m_videoSource = WebCamConfiguration.Current.UseOptimization ? (IWebCamCaptureControl)new AForgeWebCamCaptureControl() : new WebCamCaptureControl();
        }

        /// <summary>
        /// Initializes a new instance of the VideoSnapshotPresenterWebcam class.
        /// </summary>
        public VideoSnapshotPresenterWebcam()
        {
            VideoSourceBrowser = new Label()
            {
                Content = TLanguage.GetString(3776),
                Style = m_view.FindResource("LabelNormal") as System.Windows.Style
            };

            //Set initial enabled state, might be too late for the webcam ininitialised event.
            if (m_videoSource.IsInitialized)
            {
                // The control may have finished initialising before this presenter exists, so the
                // enabled state is set directly instead of waiting for an event that already
                // fired.
                OnWebCamInitialised(this, EventArgs.Empty);
            }
            else
            {
                m_videoSource.Initialized += OnWebCamInitialised;
            }

            // The chosen capture implementation is assumed to also be a Control; the cast throws
            // if it is not.
            VideoSource = (Control)m_videoSource;

            IsTakeSnapshotSupported = true;
        }

        /// <inheritdoc/>
        public override void Dispose()
        {
            base.Dispose();

            if (m_videoSource != null)
            {
                m_videoSource.Initialized -= OnWebCamInitialised;
                // Stopping the shared source here affects every presenter that still holds it.
                m_videoSource.Stop();
            }
        }

        /// <summary>
        /// Take a snapshot of the current video feed.
        /// </summary>
        public override void OnTakeSnapshot()
        {
            // The snapshot may be null when the camera is not ready or the clipboard is blocked;
            // the base handler only runs for a real frame.
            Snapshot = m_videoSource.TakeSnapshot();
            if (Snapshot != null)
            {
                base.OnTakeSnapshot();
            }
        }

        void OnWebCamInitialised(object sender, EventArgs e)
        {
            // Reads the current state rather than assuming true, so a source that reports not
            // initialised leaves snapshots disabled.
            CanTakeSnapshot = m_videoSource.IsInitialized;
        }
    }
}
