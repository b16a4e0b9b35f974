/*
 * Stands in for an IFileTransferClient without doing any transfer: uploads, downloads and
 * connection calls return at once, credentials are always refused, and it reports FTP as its type
 * with no root path support.
 */
using System;

namespace Lantedor.AccessControl.Extensions.HID.VertX.Helpers
{
    /// <summary>
    /// Fake file transfer client
    /// </summary>
    public sealed class NullFileTransferClient : IFileTransferClient
    {
        public void SetHost(string hostAddress)
        {
        }

        public bool SetCredentials(string userName, string password)
        {
            // Always reports failure, and nothing about the credentials is kept.
            return false;
        }

        public void Upload(string remotePath, string localPath)
        {
        }

        public void Upload(string remotePath, System.IO.Stream localFile)
        {
        }

        public void Download(string remotePath, string localPath)
        {
        }

        public bool SupportsRootPath
        {
            get { return false; }
        }

        public void Dispose()
        {
        }

        public void Reconnect()
        {
        }

        public void Disconnect()
        {
        }

        public FileTransferType Type
        {
            // Reports FTP although no transfer ever takes place.
            get { return FileTransferType.FTP; }
        }

        public void EnsureConnected()
        {
        }
    }
}
