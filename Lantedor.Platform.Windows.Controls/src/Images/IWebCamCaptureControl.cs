using System;
using System.Windows.Media.Imaging;

namespace Lantedor.Platform.Windows.Controls.Images
{
    /// <summary>
    /// A control that shows a webcam and takes pictures from it.
    /// </summary>
    public interface IWebCamCaptureControl
    {
        /// <summary>
        /// Raised once the control is ready.
        /// </summary>
        event EventHandler Initialized;

        bool IsInitialized { get; }

        /// <summary>
        /// The current picture of the webcam.
        /// </summary>
        BitmapSource TakeSnapshot();

        /// <summary>
        /// Stops the capture.
        /// </summary>
        void Stop();
    }
}
