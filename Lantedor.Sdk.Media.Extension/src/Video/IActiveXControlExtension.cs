using System;
using System.Windows.Controls;

namespace Lantedor.Sdk.Media.Extension.Video
{
    /// <summary>
    /// Implements a base interface for a video WPF control extension.
    /// </summary>
    /// <remarks>Extensions implementing this extension must be thread safe.</remarks>
    public interface IActiveXControlExtension : IMediaExtension, IDisposable
    {
        /// <summary>
        /// Gets the capabilities of this ActiveX extension.
        /// </summary>
        ActiveXCapabilities Capabilities { get; }

        #region Common Methods

        /// <summary>
        /// Initializes the ActiveX Control with video source .
        /// </summary>
        /// <param name="liveUrl">Url of the video live source.</param>
        /// <param name="videoContainer">Video container which will contain the control.</param>
        /// <returns>Whether the initialization is successful or not</returns>
        bool Initialize(string liveUrl, Canvas videoContainer);

        /// <summary>
        /// Clean the ActiveX Extension.
        /// </summary>
        void Clean();

        #endregion
    }
}
