using System;

namespace Lantedor.VideoSurveillance.Interfaces.Services
{
    /// <summary>
    /// A service which provides the information and operations relative to the HTTP video streamer object
    /// </summary>
    public interface IHttpVideoStreamerService : IDisposable
    {
        /// <summary>
        /// Returns the display status of the http video streamer, including information like port, number of open quotas, etc.
        /// </summary>
        /// <returns></returns>
        string DisplayStatus();

        /// <summary>
        /// Indicates whether or not the http video streamer is started.
        /// </summary>
        bool IsStarted { get; }

        /// <summary>
        /// Indicates the base directory being served
        /// </summary>
        string Directory { get; }

        /// <summary>
        /// Indicates the port.
        /// </summary>
        int Port { get; }

        /// <summary>
        /// Starts the http video streamer.
        /// </summary>
        /// <param name="directory">The base directory being served.</param>
        /// <param name="port">The port used by the video streamer.</param>
        void Start(string directory, int port);

        /// <summary>
        /// Stops the http video streamer.
        /// </summary>
        void Stop();
    }
}
