using System;
using System.IO;
using System.Net;
using System.Net.NetworkInformation;
using System.Threading;
using System.Threading.Tasks;

namespace Lantedor.AccessControl.Extensions.HID.VertX.Interfaces.FS
{
    /// <summary>
    /// The secure driver's channel to one unit (host commands over TLS, or over the encrypted stream on 4050):
    /// commands and their replies, the unit's alarms, its watchdog, and files moved through the same channel.
    /// </summary>
    public interface ICommunicationClient : IDisposable
    {
        event EventHandler<string> OnDisconnected;

        event EventHandler<Alarm> OnAlarm;

        event EventHandler<TraceEvent> OnTrace;

        /// <summary>The unit's MAC address, as its greeting gives it.</summary>
        PhysicalAddress MacAddress { get; }

        /// <summary>The local end of the connection.</summary>
        IPEndPoint LocalEndPoint { get; }

        /// <summary>Connects and makes the handshake; throws when the unit refuses or does not answer.</summary>
        Task ConnectVertXAsync(CancellationToken token);

        /// <summary>Disconnects when the unit's HereIAm stops coming.</summary>
        Task StartWatchDogAsync(CancellationToken token);

        Task StopWatchDogAsync(CancellationToken token);

        /// <summary>Sends a framed command ("CCCC;LLLL;fields;") and returns the reply that starts with the expected text.</summary>
        string SendVertXCommand(string command, string expectedResponse);

        void RebootUnit();

        bool DownloadFile(string remotePath, string localPath);

        Task<bool> DownloadFileAsync(string remotePath, string localPath, CancellationToken token);

        bool UploadFile(string remotePath, string localPath);

        Task<bool> UploadFileAsync(string remotePath, string localPath, CancellationToken token);

        bool UploadFileStream(string remotePath, Stream content);

        void DeleteFile(string remotePath);
    }
}
