/*
 * Declares a file transfer client over FTP or SCP: a host and credentials are set, then files are
 * uploaded from a path or a stream, or downloaded to a path.
 */
namespace Lantedor.AccessControl.Extensions.HID.VertX
{
    using System;
    using System.IO;

    public enum FileTransferType
    {
        FTP,
        SCP
    }

    public interface IFileTransferClient
    {
        void SetHost(string hostAddress);

        bool SetCredentials(string userName, string password);

        void Upload(string remotePath, string localPath);

        void Upload(string remotePath, Stream localFile);

        void Download(string remotePath, string localPath);

        bool SupportsRootPath { get; }

        void Dispose();

        void Reconnect();

        void Disconnect();

        /// <summary>
        /// Reports which protocol the implementation uses.
        /// </summary>
        FileTransferType Type { get; }

        void EnsureConnected();
    }
}
