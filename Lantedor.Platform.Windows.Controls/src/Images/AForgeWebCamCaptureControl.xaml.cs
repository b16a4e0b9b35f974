namespace Lantedor.Platform.Windows.Controls.Images
{
	using System.Windows;
	using Lantedor.Threading;
	using System.Windows.Controls;
	using System.Windows.Media;
	using System.Windows.Media.Imaging;
	using System;
	using System.Collections.ObjectModel;
	using System.Diagnostics;
	using System.Drawing;
	using System.Drawing.Imaging;
	using System.IO;
	using System.IO.MemoryMappedFiles;
	using System.Runtime.InteropServices;
	using System.Windows.Interop;
	using AForge.Video;
	using AForge.Video.DirectShow;
	using Lantedor.Diagnostics.Logging;
	using Lantedor.Windows.Controls;

	/// <summary>
	/// Interaction logic for AForgeWebCamCaptureControl.xaml
	/// </summary>
	public partial class AForgeWebCamCaptureControl : IWebCamCaptureControl
	{
		/// <summary>
		/// Gets or sets a value indicating whether this instance has multiple web cams.
		/// </summary>
		/// <value>
		/// <c>true</c> if this instance has multiple web cams; otherwise, <c>false</c>.
		/// </value>
		public bool HasMultipleWebCams
		{
			get { return (bool)GetValue(HasMultipleWebCamsProperty); }
			set { SetValue(HasMultipleWebCamsProperty, value); }
		}

		/// <summary>
		/// Gets the web cam video sources.
		/// </summary>
		/// <value>
		/// The web cam video sources.
		/// </value>
		public ReadOnlyObservableCollection<string> WebCamVideoSources
		{
			get;
		}

		/// <summary>
		/// Gets or sets the aspect ratio.
		/// </summary>
		/// <value>
		/// The aspect ratio.
		/// </value>
		private double AspectRatio
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the capture device.
		/// </summary>
		/// <value>
		/// The capture device.
		/// </value>
		private FilterInfoCollection CaptureDevices
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the size of the frame in bytes.
		/// </summary>
		/// <value>
		/// The size of the frame in bytes.
		/// </value>
		private int FrameSizeInBytes
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the interop bitmap.
		/// </summary>
		/// <value>
		/// The interop bitmap.
		/// </value>
		private InteropBitmap InteropBitmap
		{
			get;
			set;
		}

		/// <summary>
		/// Gets the logger.
		/// </summary>
		/// <value>
		/// The logger.
		/// </value>
		private ILogger Logger
		{
			get;
		}

		/// <summary>
		/// Gets or sets the name of the memory.
		/// </summary>
		/// <value>
		/// The name of the memory.
		/// </value>
		private string MemoryName
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the selected video source.
		/// </summary>
		/// <value>
		/// The selected video source.
		/// </value>
		private VideoCaptureDevice SelectedVideoSource
		{
			get;
			set;
		}

		/// <summary>
		/// The default aspect ratio.
		/// </summary>
		private readonly double m_defaultAspectRatio = 1.7777777777777777d;

		/// <summary>
		/// The maximum grid side size
		/// </summary>
		private readonly int m_maxGridSideSize = 1280;

		/// <summary>
		/// The maximum web cam side size
		/// </summary>
		private readonly int m_maxWebCamSideSize = 960;

		/// <summary>
		/// The web cam video sources
		/// </summary>
		private readonly ObservableCollection<string> m_webCamVideoSources = new ObservableCollection<string>();

		/// <summary>
		/// The currently selected index
		/// </summary>
		private int m_currentlySelectedIndex = -1;

		/// <summary>
		/// The identifier for the HasMultipleWebCams dependency property.
		/// </summary>
		public static readonly DependencyProperty HasMultipleWebCamsProperty = DependencyProperty.Register(nameof(HasMultipleWebCams), typeof(bool), typeof(AForgeWebCamCaptureControl), new PropertyMetadata(true));

		/// <summary>
		/// The timer that is running while the control is on.
		/// </summary>
		private readonly Stopwatch m_frameRateLimitingTimer;

		/// <summary>
		/// The is initialized
		/// </summary>
		private bool m_isInitialized;

		/// <summary>
		/// The memory accessor
		/// </summary>
		private MemoryMappedFile m_memoryAccessor;

		/// <summary>
		/// The memory view accessor
		/// </summary>
		private MemoryMappedViewAccessor m_memoryViewAccessor;

		/// <summary>
		/// Initializes a new instance of the <see cref="AForgeWebCamCaptureControl"/> class.
		/// </summary>
		public AForgeWebCamCaptureControl()
		{
			// Starts at 16:9 so the display has a height before the first frame reports a real
			// size.
			AspectRatio = m_defaultAspectRatio;
			WebCamVideoSources = new ReadOnlyObservableCollection<string>(m_webCamVideoSources);
			InitializeComponent();
			Logger = Lantedor.Diagnostics.Logging.GlobalLogManager.CreateInstanceLogger(this);

			// Started at construction so the first frame passes the 50 ms gate without waiting.
			m_frameRateLimitingTimer = new Stopwatch();
			m_frameRateLimitingTimer.Start();

			IsVisibleChanged += OnVisibleChangedUpdateComboBox;
		}

		/// <summary>
		/// Stops the capture and releases the resources used by the control.
		/// </summary>
		public void Dispose()
		{
			// The shared memory and the frame handler exist only after the first frame, so Stop is
			// skipped when no frame has arrived.
			if (m_isInitialized)
			{
				Stop();
			}

			IsVisibleChanged -= OnVisibleChangedUpdateComboBox;
			Logger.Dispose();
			m_frameRateLimitingTimer.Stop();
		}

		/// <summary>
		/// Called when [loaded].
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="eventArgs">
		/// The <see cref="RoutedEventArgs" /> instance containing the event data.
		/// </param>
		private void OnLoaded(object sender, RoutedEventArgs eventArgs)
		{
			// Gives the image a 16:9 height from the grid width; UpdateVideoSize does nothing
			// until the first frame has arrived.
			m_webCamDisplay.Width = m_grid.ActualWidth;
			m_webCamDisplay.Height = m_grid.ActualWidth / m_defaultAspectRatio;
			// Queued at Input priority so capture starts after layout and the visibility handler
			// have picked a device.
			Dispatcher.BeginInvoke(new Action(StartWebCapture), System.Windows.Threading.DispatcherPriority.Input);
		}

		/// <summary>
		/// Handles a Size event of the ParentControl control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="eventArgs">The <see cref="SizeChangedEventArgs"/> instance containing the event data.</param>
		private void OnParentSizeChanged(object sender, SizeChangedEventArgs eventArgs)
		{
			UpdateVideoSize();
		}

		/// <summary>
		/// Occurs when [selected web cam changed].
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="eventArgs">The <see cref="SelectionChangedEventArgs"/> instance containing the event data.</param>
		private void OnSelectedWebCamChanged(object sender, SelectionChangedEventArgs eventArgs)
		{
			// AddedItems is empty when the selection is cleared, for example when the list is
			// refilled, and that must not restart the camera.
			if (WebCamVideoSources.Count > 0 && eventArgs.AddedItems.Count > 0)
			{
				var added = eventArgs.AddedItems[0].ToString();
				// Falls back to the first device when no device name matches the selected text.
				m_currentlySelectedIndex = 0;

				for (var i = 0; i < CaptureDevices.Count; i++)
				{
					if (CaptureDevices[i].Name.Equals(added))
					{
						m_currentlySelectedIndex = i;
						break;
					}
				}

				if (SelectedVideoSource == null)
				{
					SelectedVideoSource = new VideoCaptureDevice(CaptureDevices[m_currentlySelectedIndex].MonikerString);
					SelectedVideoSource.Start();
				}
				else
				{
					// The old device must be fully stopped, and its shared memory released, before
					// a new one opens the same hardware.
					SelectedVideoSource.SignalToStop();
					SelectedVideoSource.WaitForStop();
					Stop();

					SelectedVideoSource = new VideoCaptureDevice(CaptureDevices[m_currentlySelectedIndex].MonikerString);
					SelectedVideoSource.Start();
				}

				// Subscribed once per switch; Stop removed the handler from the old device, so
				// frames are not handled twice.
				SelectedVideoSource.NewFrame += OnVideoFrameReceived;
			}
		}

		/// <summary>
		/// Called when video frame is received.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="eventArgs">The <see cref="NewFrameEventArgs" /> instance containing the
		/// event data.</param>
		private unsafe void OnVideoFrameReceived(object sender, NewFrameEventArgs eventArgs)
		{
			try
			{
				// Limits frames to about 20 per second (1000 / 50); frames arriving sooner are
				// dropped.
				if (m_frameRateLimitingTimer.ElapsedMilliseconds < 50)
				{
					return;
				}

				// Restarted only for frames that are shown, so the gate measures time since the
				// last displayed frame.
				m_frameRateLimitingTimer.Restart();

				var bitmap = eventArgs.Frame;
				var width = bitmap.Width;
				var height = bitmap.Height;

				var rawData = bitmap.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadOnly, bitmap.PixelFormat);

				if (!m_isInitialized)
				{
					// The first frame fixes the size of the shared memory; later frames are copied
					// into it with the same byte count.
					InitializeInteropBitmap(width, height, rawData);
				}

				// Copies stride * height bytes straight into the shared section that the
				// InteropBitmap reads, so the frame must keep the stride and size of the first
				// frame.
				Buffer.MemoryCopy(rawData.Scan0.ToPointer(), m_memoryViewAccessor.SafeMemoryMappedViewHandle.DangerousGetHandle().ToPointer(), FrameSizeInBytes, FrameSizeInBytes);
				bitmap.UnlockBits(rawData);

				// Invalidate must run on the UI thread; this handler runs on the capture thread.
				Dispatcher.SafeBeginInvoke(() => { InteropBitmap.Invalidate(); });
			}
			catch (Exception exception)
			{
				// Frame errors are only traced, so one bad frame does not stop the capture thread.
				Logger.TraceDebug(exception, "Exception occurred while processing a new frame.");
			}
		}

		/// <summary>
		/// Changes the selected item in the WebCam combobox
		/// as soon as the control becomes visible.
		/// </summary>
		/// <param name="sender">The control</param>
		/// <param name="eventArgs">Event arguments</param>
		private void OnVisibleChangedUpdateComboBox(object sender, DependencyPropertyChangedEventArgs eventArgs)
		{
			if ((bool)eventArgs.NewValue)
			{
				if (m_isInitialized)
				{
					// Prevents a second subscription when the handler is added again below.
					SelectedVideoSource.NewFrame -= OnVideoFrameReceived;
				}

				// The device list is read again each time the control is shown, so cameras plugged
				// in while it was hidden appear.
				CaptureDevices = new FilterInfoCollection(FilterCategory.VideoInputDevice);
				m_webCamVideoSources.Clear();
				UpdateVideoSize();

				if (CaptureDevices.Count == 1)
				{
					HasMultipleWebCams = false;

					// Keeps the running device when it is already the only camera, and replaces it
					// otherwise.
					if (SelectedVideoSource?.Source.Equals(CaptureDevices[0].MonikerString) != true)
					{
						SelectedVideoSource?.SignalToStop();
						SelectedVideoSource?.WaitForStop();
						SelectedVideoSource = new VideoCaptureDevice(CaptureDevices[0].MonikerString);
					}

					// Reached with no camera as well: when the count is zero the else branch runs,
					// so this line only runs with one camera.
					SelectedVideoSource.NewFrame += OnVideoFrameReceived;
				}
				else
				{
					HasMultipleWebCams = true;

					foreach (FilterInfo cameraDevice in CaptureDevices)
					{
						m_webCamVideoSources.Add(cameraDevice.Name);
					}

					if (m_isInitialized)
					{
						// Selecting the earlier index raises OnSelectedWebCamChanged, which
						// restarts that device and subscribes it again.
						m_cameraComboBox.SelectedIndex = m_currentlySelectedIndex;
					}
				}
			}
		}

		/// <summary>
		/// Stops the WebCam.
		/// </summary>
		public void Stop()
		{
			if (SelectedVideoSource != null)
			{
				SelectedVideoSource.NewFrame -= OnVideoFrameReceived;
			}

			SelectedVideoSource?.SignalToStop();
			// Releasing the mapping clears the way for InitializeInteropBitmap on the next frame,
			// which m_isInitialized = false allows.
			m_memoryAccessor?.Dispose();
			m_memoryViewAccessor?.Dispose();
			InteropBitmap?.Invalidate();
			m_isInitialized = false;
			m_webCamDisplay.Source = null;
		}

		/// <summary>
		/// Takes a snapshot of the webcam.
		/// </summary>
		/// <returns>The frame as a bitmap source.</returns>
		public BitmapSource TakeSnapshot()
		{
			// Returns null until the first frame has arrived.
			if (!m_isInitialized)
			{
				return null;
			}

			// Clone gives the caller a copy that later frames written into the shared section do
			// not change.
			return InteropBitmap?.Clone();
		}

		/// <summary>
		/// Initializes the interop bitmap.
		/// </summary>
		/// <param name="bitmapWidth">The bitmap width.</param>
		/// <param name="bitmapHeight">The bitmap height.</param>
		/// <param name="bitmapFrameData">The bitmap frame data.</param>
		/// <exception cref="OutOfMemoryException">Insufficient memory to create shared memory view</exception>
		private void InitializeInteropBitmap(int bitmapWidth, int bitmapHeight, BitmapData bitmapFrameData)
		{
			// Set first so that frames arriving meanwhile do not start a second initialization;
			// Stop sets it back on failure.
			m_isInitialized = true;
			// Stride can include row padding, so the size is stride * height, not width * 3 *
			// height.
			FrameSizeInBytes = bitmapFrameData.Stride * bitmapFrameData.Height;

			try
			{
				// A unique name keeps each control's memory section apart.
				MemoryName = Guid.NewGuid().ToString();
				m_memoryAccessor = MemoryMappedFile.CreateNew(MemoryName, FrameSizeInBytes);
			}
			catch (Exception exception)
			{
				Logger.TraceError(exception, "Exception occurred while creating view accessor. Name={0}, Size={1}x{2}", MemoryName, bitmapFrameData.Width, bitmapFrameData.Height);
				Stop();
				throw;
			}

			try
			{
				m_memoryViewAccessor = m_memoryAccessor.CreateViewAccessor();
			}
			catch (UnauthorizedAccessException exception)
			{
				Logger.TraceError(exception, "UnauthorizedAccessException occurred while creating view accessor. Name={0}, Size={1}x{2}", MemoryName, bitmapFrameData.Width, bitmapFrameData.Height);
				Stop();
				throw;
			}
			catch (IOException exception)
			{
				// Managed OutOfMemoryExceptions have more function than disposing memory.
				// Convert out of memory IO exception to a managed OutOfMemoryException
				Logger.TraceError(exception, "IOException occurred while creating view accessor. We will turn it to an OutOfMemoryException. Name={0}, Size={1}x{2}", MemoryName, bitmapFrameData.Width, bitmapFrameData.Height);
				Stop();
				throw new OutOfMemoryException("Insufficient memory to create shared memory view", exception);
			}

			// The copy in OnVideoFrameReceived writes FrameSizeInBytes bytes, so a smaller view
			// would overflow.
			if (m_memoryViewAccessor.Capacity < FrameSizeInBytes)
			{
				var log = new TraceEntry("Creation of BitmapRenderingSurface over sharedMemory \"{0}\" failed. Sizes are incompatible.", Name).SetDetailedMessage("Required size: {0}x{1}={2}\r\nMemory size: {3}", bitmapFrameData.Width, bitmapFrameData.Height, FrameSizeInBytes, m_memoryViewAccessor.Capacity);

				Logger.TraceError(log);
				Stop();
				throw new InvalidOperationException(log.Message + string.Format(log.DetailedMessage, log.DetailedMessageArguments));
			}

			// The bitmap is created on the UI thread that owns the Image control; frames copied
			// before it exists only fill the memory.
			Dispatcher.SafeBeginInvoke(() =>
			{
				try
				{
					// Assumes 24-bit BGR frames; the copy sends the frame's bytes unchanged.
					InteropBitmap = (InteropBitmap)Imaging.CreateBitmapSourceFromMemorySection(m_memoryAccessor.SafeMemoryMappedFileHandle.DangerousGetHandle(), bitmapWidth, bitmapHeight, System.Windows.Media.PixelFormats.Bgr24, bitmapFrameData.Stride, 0);
				}
				catch (COMException exception)
				{
					// Managed OutOfMemoryExceptions have more function than disposing memory.
					// Convert out of memory COM exception to a managed OutOfMemoryException
					Logger.TraceError(exception, "COMException occurred while creating view accessor. We will turn it to an OutOfMemoryException. Size={0}x{1}", bitmapFrameData.Width, bitmapFrameData.Height);
					Stop();
					throw new OutOfMemoryException();
				}

				m_webCamDisplay.Source = InteropBitmap;
			});
		}

		/// <summary>
		/// Starts the capture of the WebCam feed.
		/// </summary>
		private void StartWebCapture()
		{
			SelectedVideoSource?.Start();
			// Queued so sizing runs after capture has started.
			this.Dispatcher.BeginInvoke(new Action(UpdateVideoSize));
		}

		/// <summary>
		/// Updates the size and location of the video.
		/// </summary>
		private void UpdateVideoSize()
		{
			if (m_isInitialized && ActualWidth > 0 && ActualHeight > 0)
			{
				// Grids of up to 1280 on each side fit the picture to the grid: a wider grid sets
				// height and a taller grid sets width.
				if (ActualWidth <= m_maxGridSideSize && ActualHeight <= m_maxGridSideSize)
				{
					var gridAspectRatio = ActualWidth / ActualHeight;

					if ((1d < gridAspectRatio / AspectRatio))
					{
						// For example, a 1000x400 grid with a 16:9 ratio gives a width of 400 *
						// 1.777 = 711.
						var newWidth = ActualHeight * AspectRatio;
						m_webCamDisplay.Width = newWidth;
						m_webCamDisplay.Height = ActualHeight;
					}
					else
					{
						var newHeight = ActualWidth / AspectRatio;
						m_webCamDisplay.Height = newHeight;
						m_webCamDisplay.Width = ActualWidth;
					}
				}
				else if (ActualWidth > m_maxGridSideSize)
				{
					// Above 1280 the picture is capped at 960 wide, and 960 / 1.777 = 540 high.
					m_webCamDisplay.Width = m_maxWebCamSideSize;
					m_webCamDisplay.Height = m_maxWebCamSideSize / m_defaultAspectRatio;
				}
				else if (ActualHeight > m_maxGridSideSize)
				{
					m_webCamDisplay.Width = m_maxWebCamSideSize / m_defaultAspectRatio;
					m_webCamDisplay.Height = m_maxWebCamSideSize;
				}
			}
		}

		#region IWebCamCaptureControl Members

		event EventHandler IWebCamCaptureControl.Initialized
		{
			add { this.Initialized += value; }
			remove { this.Initialized -= value; }
		}

		bool IWebCamCaptureControl.IsInitialized
		{
			get { return this.IsInitialized; }
		}
		#endregion
	}
}
