/*
 * Copies files to and from a unit over SCP, holding at most one open ScpClient. SetHost and
 * SetCredentials store the target, and SetCredentials also connects at once, reporting success as
 * a bool. Download, both Upload overloads and EnsureConnected connect lazily whenever no client is
 * held. Dispose marks the wrapper unusable, while Disconnect only drops the client so the next
 * transfer connects again.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Security;

using Renci.SshNet;
using Renci.SshNet.Common;

namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.SSH
{
    public class ScpClientWrapper : IFileTransferClient
    {
        private string m_hostAddress = string.Empty;
        private string m_password = string.Empty;
        private string m_userName = string.Empty;
        private ScpClient m_scpClient;
        private bool m_disposed;

        public bool SupportsRootPath { get { return true; } }

        public FileTransferType Type { get { return FileTransferType.SCP; } }

        /// <summary>
        /// After this, every call that goes through CheckIfDisposed, including Connect, throws
        /// ObjectDisposedException.
        /// </summary>
        public void Dispose()
        {
            m_disposed = true;
            CloseConnection(m_scpClient);
            m_scpClient = null;
        }

        /// <summary>
        /// Unlike Dispose, the wrapper stays usable; the next transfer opens a new client.
        /// </summary>
        public void Disconnect()
        {
            if (m_scpClient != null)
            {
                CloseConnection(m_scpClient);
                m_scpClient = null;
            }
        }

        /// <summary>
        /// Connects with the stored host and credentials when no client is held, then writes the
        /// remote file to localPath.
        /// </summary>
        public void Download(string remotePath, string localPath)
        {
            CheckIfDisposed();
            if (m_scpClient == null)
            {
                m_scpClient = Connect(m_hostAddress, m_userName, m_password);
            }

            m_scpClient.Download(remotePath, new FileInfo(localPath));
        }

        public void Reconnect()
        {
            CheckIfDisposed();
            if (m_scpClient != null)
            {
                // The old client is closed and the field cleared before connecting again.
                CloseConnection(m_scpClient);
                m_scpClient = null;
            }

            m_scpClient = Connect(m_hostAddress, m_userName, m_password);
        }

        /// <summary>
        /// Credentials are stored even when connecting fails. If SetHost has not been called yet,
        /// ValidateArguments throws on the empty host, and the catch turns that into false.
        /// </summary>
        public bool SetCredentials(string userName, string password)
        {
            m_userName = userName;
            m_password = password;

            try
            {
                if (m_scpClient != null)
                {
                    CloseConnection(m_scpClient);
                }

                m_scpClient = Connect(m_hostAddress, m_userName, m_password);
                return true;
            }
            catch
            {
                // After a failed connect the field is cleared so the next transfer connects again.
                CloseConnection(m_scpClient);
                m_scpClient = null;
                return false;
            }
        }

        /// <summary>
        /// Only stores the address; a client already open keeps its old host until Reconnect or
        /// SetCredentials replaces it.
        /// </summary>
        public void SetHost(string hostAddress)
        {
            m_hostAddress = hostAddress;
        }

        public void Upload(string remotePath, string localPath)
        {
            CheckIfDisposed();
            if (m_scpClient == null)
            {
                m_scpClient = Connect(m_hostAddress, m_userName, m_password);
            }

            m_scpClient.Upload(new FileInfo(localPath), remotePath);
        }

        /// <summary>
        /// Same lazy connect as the path overload, but reads the content from the given stream
        /// instead of a local file.
        /// </summary>
        public void Upload(string remotePath, Stream localFile)
        {
            CheckIfDisposed();
            if (m_scpClient == null)
            {
                m_scpClient = Connect(m_hostAddress, m_userName, m_password);
            }

            m_scpClient.Upload(localFile, remotePath);
        }

        /// <summary>
        /// Static and tolerant of null; errors from Disconnect or Dispose are swallowed so callers
        /// can always clear their field afterwards.
        /// </summary>
        private static void CloseConnection(ScpClient scpClient)
        {
            try
            {
                if (scpClient != null)
                {
                    scpClient.Disconnect();
                    scpClient.Dispose();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Each value must be non-empty; the first empty one raises ArgumentException naming that
        /// parameter.
        /// </summary>
        private static void ValidateArguments(string hostAddress, string userName, string password)
        {
            if (string.IsNullOrEmpty(hostAddress))
            {
                throw new ArgumentException("Cannot be null or String.Empty", "hostAddress");
            }

            if (string.IsNullOrEmpty(userName))
            {
                throw new ArgumentException("Cannot be null or String.Empty", "userName");
            }

            if (string.IsNullOrEmpty(password))
            {
                throw new ArgumentException("Cannot be null or String.Empty", "password");
            }
        }
        
        private void CheckIfDisposed()
        {
            if (m_disposed)
            {
                throw new ObjectDisposedException("ScpClientWrapper");
            }
        }

        /// <summary>
        /// The timeout comes from the configured response timeout, and Connect throws on failure,
        /// so callers only receive a connected client.
        /// </summary>
        private ScpClient Connect(string host, string username, string password)
        {
            CheckIfDisposed();
            ValidateArguments(host, username, password);
            ScpClient client = new ScpClient(host, username, password);

            client.ConnectionInfo.Timeout = DataModel.Device_Configuration.VertXConfiguration.Config.ResponseTimeout;
            client.Connect();

            return client;
        }

        /// <summary>
        /// Also replaces a held client that reports itself disconnected, without closing the old
        /// instance first.
        /// </summary>
        public void EnsureConnected()
        {
            if (m_scpClient == null || !m_scpClient.IsConnected)
            {
                m_scpClient = Connect(m_hostAddress, m_userName, m_password);
            }
        }
    }
}
