/*
 * Wraps an avicap32 capture window as a Windows Forms control that shows a live webcam preview and
 * grabs still frames. InitializeComponent creates the native capture window as a child of this
 * control, sized to VideoSize. Every other member drives that window by sending WM_CAP_* messages
 * to m_ptrWindow. Start connects driver 0, sets the preview rate, turns preview on, requests a
 * VideoSize frame format and fits the window; Stop turns preview off and disconnects. Snapshot
 * reads a frame back through the clipboard, and UpdateVideoBounds fills or centers the window
 * whenever the control resizes or PreviewScale changes.
 */
namespace Lantedor.Platform.Windows.Controls.Images
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Runtime.InteropServices;
    using System.Text;
    using System.Windows.Forms;
    using Lantedor.Interop.PInvoke;
    using Lantedor.Windows.Forms.Controls;

    /// <summary>
    /// A Web Cam Capture custom control based on avicap32.
    /// </summary>
    public sealed partial class WebCamCapture : StormUserControl
    {
        /// <summary>
        /// Requested frame size, used twice: for the initial capture window size in
        /// InitializeComponent and for the format SetVideoFormat asks for in Start.
        /// </summary>
        private readonly Size VideoSize = new Size(240, 176);

        #region Constructor and Private Members

        // Constants
        public const Int32 WM_CAP_START = 0x0400;
        /// <summary>
        /// Each capture message is an offset from WM_START (0x0400, the WM_USER base), matching the
        /// avicap32 message numbers sent to the capture window.
        /// </summary>
        public const Int32 WM_CAP_DRIVER_CONNECT = (WM_CAP_START + 10);
        public const Int32 WM_CAP_DRIVER_DISCONNECT = (WM_CAP_START + 11);
        public const Int32 WM_CAP_SEQUENCE = (WM_CAP_START + 62);
        public const Int32 WM_CAP_SET_PREVIEWRATE = (WM_CAP_START + 52);
        public const Int32 WM_CAP_SET_PREVIEW = (WM_CAP_START + 50);
        public const Int32 WM_CAP_DRIVER_GET_CAPS = (WM_CAP_START + 14);
        public const Int32 WM_CAP_SET_OVERLAY = (WM_CAP_START + 51);
        public const Int32 WM_CAP_SET_SCALE = (WM_CAP_START + 53);
        public const Int32 WM_CAP_EDIT_COPY = (WM_CAP_START + 30);
        public const Int32 WM_CAP_GET_VIDEOFORMAT = WM_CAP_START + 44;
        public const Int32 WM_CAP_SET_VIDEOFORMAT = WM_CAP_START + 45;
        public const Int32 WM_CAP_GET_STATUS = WM_CAP_START + 54;

        // Windows Variables

        IntPtr m_ptrWindow = IntPtr.Zero;
        /// <summary>
        /// Whether the preview is stretched to the control; UpdateVideoBounds reads it and
        /// PreviewScale changes it.
        /// </summary>
        Boolean m_bScale = false;

        /// <summary>
        /// Struct that defines the various attributes of the hardware
        /// </summary>
        private struct CAPDRIVERCAPS
        {
            public uint wDeviceIndex;
            public Int16 fHasOverlay;
            public Int16 fHasDlgVideoSource;
            public Int16 fHasDlgVideoFormat;
            public Int16 fHasDlgVideoDisplay;
            public Int16 fCaptureInitialized;
            public Int16 fDriverSuppliesPalettes;
            public IntPtr hVideoIn;
            public IntPtr hVideoOut;
            public IntPtr hVideoExtIn;
            public IntPtr hVideoExtOut;
        }

        // API
        [DllImport("avicap32.dll", EntryPoint = "capGetDriverDescription")]
        static extern bool capGetDriverDescription(Int32 wDriverIndex, [Out] byte[] lpszName, Int32 cbName,
                                                      [Out] byte[] lpszVer, Int32 cbVer);

        /// <summary>
        /// Creates the native capture window; it is called once from InitializeComponent with the
        /// WS_CHILD | WS_VISIBLE style and this control's handle as parent.
        /// </summary>
        [DllImport("avicap32.dll", EntryPoint = "capCreateCaptureWindow")]
        static extern IntPtr capCreateCaptureWindow(
            [MarshalAs(UnmanagedType.LPStr)] string lpszWindowName,
            Int32 dwStyle,
            Int32 x,
            Int32 y,
            Int32 nWidth,
            Int32 nHeight,
            [In] IntPtr hWnd,
            Int32 nID);

        /// <summary>
        /// Overload that passes a CAPSTATUS by reference so the driver can fill it in; GetVideoSize
        /// uses it.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        static extern Int32 SendMessage(IntPtr hwnd, UInt16 wMsg, Int16 wParam, ref CAPSTATUS c);

        /// <summary>
        /// Overload that passes a BITMAPINFO by reference, used both to read and to write the video
        /// format; its bool result is what SetVideoFormat returns.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        static extern bool SendMessage(IntPtr hWnd, int wMsg, int wParam, ref BITMAPINFO lParam);

        /// <summary>
        /// Struct that defines the current status of the video capture session
        /// </summary>
        private struct CAPSTATUS
        {
            public uint uiImageWidth;
            public uint uiImageHeight;
            public Boolean fLiveWindow;
            public Boolean fOverlayWindow;
            public Boolean fScale;
            public POINT ptScroll;
            public Boolean fUsingDefaultPalette;
            public Boolean fAudioHardware;
            public Boolean fCapFileExists;
            public uint dwCurrentVideoFrame;
            public uint dwCurrentVideoFramesDropped;
            public uint dwCurrentWaveSamples;
            public uint dwCurrentTimeElapsedMS;
            public uint hPalCurrent;
            public Boolean fCapturingNow;
            public uint dwReturn;
            public uint wNumVideoAllocated;
            public uint wNumAudioAllocated;
        }

        private struct POINT
        {
            public Int32 x;
            public Int32 y;
        }

        /// <summary>
        /// Packed with no padding, so the header marshals to 40 bytes (nine 4-byte and two 2-byte
        /// fields); that is the size GetVideoFormat and SetVideoFormat write into biSize.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
        private struct BITMAPINFOHEADER
        {
            [MarshalAs(UnmanagedType.I4)]
            public Int32 biSize;
            [MarshalAs(UnmanagedType.I4)]
            public Int32 biWidth;
            [MarshalAs(UnmanagedType.I4)]
            public Int32 biHeight;
            [MarshalAs(UnmanagedType.I2)]
            public Int16 biPlanes;
            [MarshalAs(UnmanagedType.I2)]
            public Int16 biBitCount;
            [MarshalAs(UnmanagedType.I4)]
            public Int32 biCompression;
            [MarshalAs(UnmanagedType.I4)]
            public Int32 biSizeImage;
            [MarshalAs(UnmanagedType.I4)]
            public Int32 biXPelsPerMeter;
            [MarshalAs(UnmanagedType.I4)]
            public Int32 biYPelsPerMeter;
            [MarshalAs(UnmanagedType.I4)]
            public Int32 biClrUsed;
            [MarshalAs(UnmanagedType.I4)]
            public Int32 biClrImportant;
        }

        private struct BITMAPINFO
        {
            [MarshalAs(UnmanagedType.Struct)]
            public BITMAPINFOHEADER bmiHeader;
            /// <summary>
            /// Colour table of 1024 ints after the header; the messages pass only the header size
            /// as wParam.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1024)]
            public int[] bmiColors;
        }

        public WebCamCapture()
        {
            // This call is required by the Windows.Forms Designer
            try
            {
                // Any exception from creating the window is swallowed, so construction still
                // succeeds but m_ptrWindow stays IntPtr.Zero.
                InitializeComponent();
            }
            catch (System.Exception)
            {
            }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Set whether or not to capture the overlay
        /// </summary>
        public Boolean Overlay
        {
            set
            {
                // The bool is sent as wParam 1 or 0.
                WindowsAPI.SendMessage(m_ptrWindow, WM_CAP_SET_OVERLAY, Convert.ToInt32(value), 0);
            }
        }

        /// <summary>
        /// Sets whether or not to use preview mode. Leave this alone.
        /// </summary>
        public Boolean Preview
        {
            set
            {
                // Uses the same 1/0 encoding as Overlay; Start turns preview on and Stop turns it
                // off.
                WindowsAPI.SendMessage(m_ptrWindow, WM_CAP_SET_PREVIEW, Convert.ToInt32(value), 0);
            }
        }

        /// <summary>
        /// Copies the current frame to the clipboard.
        /// </summary>
        public bool CopyToClipboard()
        {
            // A nonzero SendMessage result means the driver put the current frame on the
            // clipboard, replacing its previous contents.
            return Convert.ToBoolean(WindowsAPI.SendMessage(m_ptrWindow, WM_CAP_EDIT_COPY, 0, 0));
        }

        /// <summary>
        /// Returns the current video frame as a static bitmap.
        /// </summary>
        /// <returns>Bitmap</returns>
        public Bitmap Snapshot()
        {
            try
            {
                // If the copy fails, null is returned at once and the clipboard is not read.
                if (!CopyToClipboard())
                {
                    return null;
                }
                // The frame is read back from the clipboard, not from the driver. The result is
                // null when the clipboard holds no bitmap or when another process has it open,
                // which raises ExternalException.
                IDataObject data = Clipboard.GetDataObject();
                if (data.GetDataPresent(DataFormats.Bitmap))
                {
                    return (Bitmap)(data.GetData(DataFormats.Bitmap));
                }
            }
            catch (System.Runtime.InteropServices.ExternalException)
            {
                // Access Denied: Other processes may be blocking our access
            }

            return null;
        }

        /// <summary>
        /// Returns an object containing the video size.
        /// </summary>
        /// <returns>Size</returns>
        public Size GetVideoSize()
        {
            CAPSTATUS cs = new CAPSTATUS();
            // wParam carries the struct size so the driver knows how much to fill. If the message
            // fails, the zero-initialized struct yields Size(0, 0), which callers must handle.
            SendMessage(m_ptrWindow, WM_CAP_GET_STATUS, (short)(Marshal.SizeOf(cs)), ref cs);
            return new Size((int)cs.uiImageWidth, (int)cs.uiImageHeight);
        }

        /// <summary>
        /// Start the capture processs.
        /// </summary>
        /// <returns></returns>
        public Boolean Start()
        {
            // The driver at index 0 is connected first because the messages that follow act on the
            // connected driver. Only the connect result is returned; the later calls are not
            // checked.
            Boolean bOk = Connect(0);
            // 40 ms between preview frames, which is 25 frames per second.
            PreviewRate = 40;
            Preview = true;
            SetVideoFormat(VideoSize);
            // Refits the window now that the driver can report its actual image size.
            UpdateVideoBounds();
            return bOk;
        }

        /// <summary>
        /// Stops the Capture Process.
        /// </summary>
        public void Stop()
        {
            // Stop Previeing the _camera
            Preview = false;
            // Preview is turned off before the driver is disconnected, and the disconnect result
            // is ignored.
            Disconnect();
        }

        /// <summary>
        /// Enumerates the attached Capture Devices
        /// </summary>
        /// <returns></returns>
        public static List<String> EnumerateDevices()
        {
            List<String> devices = new List<String>();

            // For some WebCams the driver name is at the 2nd position,
            // therfore check all possible driver numbers...
            Int32 bufferSize = 80;
            byte[] lpszName = new byte[bufferSize];
            Int32 lveBufferSize = 80;
            byte[] lpszVer = new byte[lveBufferSize];

            // check all 10 possible WebCam driver slots
            ASCIIEncoding encoder = new System.Text.ASCIIEncoding();
            // Indexes 0 to 9 are all probed and no miss ends the loop early, so an empty slot
            // before an installed driver is skipped over.
            for (Int32 wIndex = 0; wIndex < 10; wIndex++)
            {
                if (capGetDriverDescription(wIndex, lpszName, bufferSize,
                                            lpszVer, lveBufferSize) == true)
                {
                    // The full 80-byte buffer is decoded as ASCII and trailing nul characters are
                    // stripped before the entry is formatted as "name (version)".
                    String DeviceName = encoder.GetString(lpszName);
                    DeviceName = DeviceName.TrimEnd('\0');
                    String DeviceVersion = encoder.GetString(lpszVer);
                    DeviceVersion = DeviceVersion.TrimEnd('\0');
                    String Device = String.Format("{0} ({1})", DeviceName, DeviceVersion);

                    // If this is a valid entry then add it to our collection
                    devices.Add(Device);
                }
            }

            return (devices);
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Starts capture.
        /// </summary>
        Boolean CaptureSequence()
        {
            return Convert.ToBoolean(WindowsAPI.SendMessage(m_ptrWindow, WM_CAP_SEQUENCE, 0, 0));
        }

        /// <summary>
        /// Sets the Preview Rate in Milliseconds. 15 frames a second = 66 milleseconds.
        /// </summary>
        Int32 PreviewRate
        {
            set
            {
                // The value is the interval in milliseconds between preview frames.
                WindowsAPI.SendMessage(m_ptrWindow, WM_CAP_SET_PREVIEWRATE, value, 0);
            }
        }

        /// <summary>
        /// Connects a Capture Window to a Capture Driver.
        /// </summary>
        Boolean Connect(Int32 i)
        {
            // i is the avicap driver index, the same index range that EnumerateDevices probes; a
            // nonzero result means the driver connected.
            return Convert.ToBoolean(WindowsAPI.SendMessage(m_ptrWindow, WM_CAP_DRIVER_CONNECT, i, 0));
        }

        /// <summary>
        /// Terminates the Video Source.
        /// </summary>
        Boolean Disconnect()
        {
            return Convert.ToBoolean(WindowsAPI.SendMessage(m_ptrWindow, WM_CAP_DRIVER_DISCONNECT, 0, 0));
        }

        /// <summary>
        /// Determines the capabilities of the capture driver.
        /// </summary>
        Boolean GetDriverCaps(CAPDRIVERCAPS s, Int32 wSize)
        {
            return Convert.ToBoolean(WindowsAPI.SendMessage(m_ptrWindow, WM_CAP_DRIVER_GET_CAPS,
                                                 wSize, Convert.ToInt32(s)));
        }

        /// <summary>
        /// Structure that contain information about a video format values.
        /// </summary>
        /// <returns></returns>
        BITMAPINFO GetVideoFormat()
        {
            BITMAPINFO vf = new BITMAPINFO();
            // The header size (40 bytes) goes into both biSize and wParam.
            int vfSize = Marshal.SizeOf(typeof(BITMAPINFOHEADER));
            vf.bmiHeader.biSize = vfSize;
            WebCamCapture.SendMessage(m_ptrWindow, WM_CAP_GET_VIDEOFORMAT, vfSize, ref vf);
            return vf;
        }

        /// <summary>
        /// Structure that contain information about a video format values.
        /// </summary>
        /// <returns></returns>
        bool SetVideoFormat(Size size)
        {
            // Starts from the driver's current format so that fields such as bit depth and
            // compression are kept; only the size fields are overridden.
            BITMAPINFO vf = GetVideoFormat();
            int vfSize = Marshal.SizeOf(typeof(BITMAPINFOHEADER));
            vf.bmiHeader.biSize = vfSize;
            vf.bmiHeader.biWidth = size.Width;
            vf.bmiHeader.biHeight = size.Height;
            // Bytes per frame = width × height × bits per pixel / 8. For example, 240 × 176 at 24
            // bits gives 126720. A biBitCount of 0 gives 0.
            vf.bmiHeader.biSizeImage = (Int32)(size.Width * size.Height * vf.bmiHeader.biBitCount / 8.0f);
            // Reports whether the driver accepted the format. Start ignores this result, and
            // UpdateVideoBounds then reads back the size the driver actually uses.
            return WebCamCapture.SendMessage(m_ptrWindow, WM_CAP_SET_VIDEOFORMAT, vfSize, ref vf);
        }

        /// <summary>
        /// Preview original video sizes? or scale it?
        /// </summary>
        public Boolean PreviewScale
        {
            set
            {
                // The flag is stored before refitting because UpdateVideoBounds reads m_bScale.
                m_bScale = value;
                UpdateVideoBounds();
            }
            get
            {
                return m_bScale;
            }
        }
        #endregion

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);

            // Keeps the native child window matched to the new control size.
            UpdateVideoBounds();
        }

        /// <summary>
        /// Positions the native child window and tells the driver whether to stretch; Start,
        /// OnResize and PreviewScale call it.
        /// </summary>
        private void UpdateVideoBounds()
        {
            // SWP_NOZORDER | SWP_NOSENDCHANGING
            if (m_bScale)
            {
                // Scaled: the window covers the whole control.
                WindowsAPI.SetWindowPos(m_ptrWindow, IntPtr.Zero, 0, 0, Width, Height,
                        0x0404u);
            }
            else
            {
                Size videoSize = GetVideoSize();
                // Unscaled: the window takes the driver's image size and is centered. For example,
                // a 300×200 control with a 240×176 image gets offset (30, 12). A smaller control
                // gives negative offsets, so the image edges fall outside it.
                WindowsAPI.SetWindowPos(m_ptrWindow, IntPtr.Zero, (Width - videoSize.Width) / 2, (Height - videoSize.Height) / 2, videoSize.Width, videoSize.Height,
                    0x0404u);
            }

            // With 1 the capture window stretches frames to its own size; with 0 it draws them at
            // native size.
            WindowsAPI.SendMessage(m_ptrWindow, WM_CAP_SET_SCALE, Convert.ToInt32(m_bScale), 0);
        }
    }
}
