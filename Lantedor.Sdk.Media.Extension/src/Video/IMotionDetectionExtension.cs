using Lantedor.Sdk.Media.Video;
using System;

namespace Lantedor.Sdk.Media.Extension.Video
{
    /// <summary>
    /// Implements a base interface to create a motion detection extension.
    /// </summary>
    public interface IMotionDetectionExtension : IMediaExtension, IDisposable
    {
        /// <summary>
        /// Gets whether the motion detection is enabled or not.
        /// </summary>
        bool IsMotionDetectionEnabled { get; }

        /// <summary>
        /// Occurs when motion is detected.
        /// </summary>
        event EventHandler<MotionMapEventArgs> MotionDetected;

        /// <summary>
        /// Gets/Sets motion detection configuration fields.
        /// </summary>
        MotionDetectionConfiguration Configuration { get; set; }

        /// <summary>
        /// Turns On the motion detection feature.
        /// </summary>
        void TurnOn();

        /// <summary>
        /// Turns Off the motion detection feature.
        /// </summary>
        void TurnOff();
    }
}
