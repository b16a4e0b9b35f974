/*
 * Puts the WinForms WebCamCapture inside the WPF element _webCamHost and letterboxes it to the
 * camera's aspect ratio. Loading queues StartWebCapture on the dispatcher. A failed start asks the
 * user to retry or cancel. A successful start queues a step that reads the video size, shows the
 * capture control, marks the camera initialized and sizes the host. IsWebCamInitialized gates
 * TakeSnapshot and UpdateVideoSize, and its setter raises Initialised.
 */
namespace Lantedor.Platform.Windows.Controls.Images
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media.Imaging;
    using Lantedor.Sentinel.Resources;
    using Lantedor.Utils;
    using Lantedor.Windows.Controls;

    /// <summary>
    /// Interaction logic for WebCamCaptureControl.xaml
    /// </summary>
    public partial class WebCamCaptureControl : UserControl, IDisposable, IWebCamCaptureControl
    {
        #region IWebCamCaptureControl
        /// <summary>
        /// Invoked when the camera initialization is done.
        /// </summary>
        public EventHandler Initialised;

        bool m_isInitialised = false;

        /// <summary>
        /// Return true if the webcam initialization was successfull, false otherwise.
        /// </summary>
        public bool IsWebCamInitialized
        {
            get
            {
                return m_isInitialised;
            }
            private set
            {
                // Initialised fires only on a real change, so setting true twice raises it once.
                if (m_isInitialised != value)
                {
                    m_isInitialised = value;
                    if (Initialised != null)
                    {
                        Initialised(this, new EventArgs());
                    }
                }
            }
        }

        /// <summary>
        /// Get the current webcam's aspect ratio.
        /// </summary>
        double AspectRatio { get; set; }
        #endregion

        WebCamCapture m_webCamCapture = new WebCamCapture();

        /// <summary>
        /// Initializes a new instance of the WebCamCaptureControl class.
        /// </summary>
        public WebCamCaptureControl()
        {
            AspectRatio = 1;

            InitializeComponent();

            _webCamHost.Child = m_webCamCapture;
            // With scaling on, the preview fills the host, so the frame shape you see is set by
            // UpdateVideoSize.
            m_webCamCapture.PreviewScale = true;
            FlowDirection = TLanguage.CultureFlowDirection;
        }

        /// <inheritdoc/>
        public void Dispose()
        {
            if (m_webCamCapture != null)
            {
                // Capture stops before the control is disposed, and setting the field to null
                // makes a second Dispose do nothing.
                Stop();

                m_webCamCapture.Dispose();
                m_webCamCapture = null;
            }
        }

        void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Invoke is used here because we need the control to be loaded now to get the player initialized
            // When calling directly, the control is null and an exception is raised
            Action action = StartWebCapture;
            // StartWebCapture is queued on the dispatcher instead of being called here, so it runs
            // after the Loaded handler returns.
            this.Dispatcher.BeginInvoke(action);
        }

        void OnParentSizeChanged(object sender, SizeChangedEventArgs e)
        {
            UpdateVideoSize();
        }

        /// <summary>
        /// Return the current video feed as a BitmapSource.
        /// </summary>
        /// <returns></returns>
        public BitmapSource TakeSnapshot()
        {
            BitmapSource result = null;

            // Returns null when the camera is not initialized or when the capture yields no
            // bitmap; the WinForms bitmap is disposed after conversion.
            if (IsWebCamInitialized)
            {
                using (System.Drawing.Bitmap source = m_webCamCapture.Snapshot())
                {
                    if(source != null)
                    {
                        result = source.ToBitmapSource();
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Stops the capture process.
        /// </summary>
        public void Stop()
        {
            m_webCamCapture.Stop();
            m_webCamCapture.Visible = false;
            // Writes the field directly, so Initialised is not raised on stop.
            m_isInitialised = false;
        }

        void StartWebCapture()
        {
            if (!m_webCamCapture.Start())
            {
                EmoMessageBoxResult msg = EmoMessageBox.Show(TLanguage.GetString(667), string.Empty,
                    TLanguage.GetString(304), TLanguage.GetString(18), EmoMessageBoxImage.Warning, EmoMessageBoxInput.ButtonsOkCancel);

                // OK queues another attempt, so the dialog can repeat until a start succeeds or
                // the user cancels; any other answer changes nothing.
                if (msg.Input == EmoMessageBoxInput.ButtonOk)
                {
                    Action action = StartWebCapture;
                    this.Dispatcher.BeginInvoke(action);
                }
                else if (msg.Input == EmoMessageBoxInput.ButtonCancel)
                {
                    m_labelState.Content = TLanguage.GetString(1602);
                }
            }
            else
            {
                Action func = () =>
                    {
                        var size = m_webCamCapture.GetVideoSize();

                        // Zero dimensions keep the previous ratio, which is 1 on the first start;
                        // for example, 240×176 gives about 1.364.
                        if (size.Width != 0 && size.Height != 0)
                        {
                            AspectRatio = size.Width;
                            AspectRatio /= size.Height;
                        }

                        // Ratios below 0.1 fall back to 1.
                        if (AspectRatio < 0.1)
                        {
                            AspectRatio = 1;
                        }

                        m_webCamCapture.Visible = true;
                        // This must be set before UpdateVideoSize, which does nothing until the
                        // camera is initialized.
                        IsWebCamInitialized = true;

                        UpdateVideoSize();
                    };

                // Use Arbitrary method to avoid direct assignation of Enabled 
                Dispatcher.BeginInvoke(func);
            }
        }

        void UpdateVideoSize()
        {
            // Skipped until the camera is initialized and the control has a nonzero size, which
            // also keeps both divisions off zero.
            if (IsWebCamInitialized && m_webCamCapture != null && this.ActualWidth > 0 && this.ActualHeight > 0)
            {
                var tmp = this.ActualWidth / this.ActualHeight;
                // Compares the container's ratio with the video's. For example, an 800×400
                // container with ratio 1.364 gives 2 / 1.364 > 1, so the host is 545.45 wide at
                // left 127.27 and takes the full height.
                if (1 < tmp / AspectRatio)
                {
                    // This container is just too wide.
                    var width = this.ActualHeight * AspectRatio;
                    _webCamHost.Width = width;
                    Canvas.SetLeft(_webCamHost, (this.ActualWidth - width) / 2);
                    Canvas.SetTop(_webCamHost, 0);
                    _webCamHost.Height = this.ActualHeight;
                }
                else
                {
                    // Otherwise the host takes the full width; for example, a 400×400 container
                    // gives height 293.33 at top 53.33.
                    var height = this.ActualWidth / AspectRatio;
                    _webCamHost.Height = height;
                    Canvas.SetTop(_webCamHost, (this.ActualHeight - height) / 2);
                    Canvas.SetLeft(_webCamHost, 0);
                    _webCamHost.Width = this.ActualWidth;
                }
            }
        }
    }
}
