using System;

namespace Lantedor.Sdk.Media.Extension.Video
{
    /// <summary>
    /// Implements a base interface to create a PTZ Extension.
    /// </summary>
    public interface IPtzExtension : IMediaExtension, IDisposable
    {
        /// <summary>
        /// Controls the PTZ based on the specified commands and coordinates.
        /// </summary>
        /// <param name="commandType">The command to execute.</param>
        /// <param name="arg1">The X coordinate.</param>
        /// <param name="arg2">The Y coordinate.</param>
        void ControlPtz(PtzCommandType commandType, int arg1, int arg2);
    }
}
