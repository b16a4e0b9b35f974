/*
 * Moves configuration files to and from a secure unit through the communication client owned by
 * the extension, implementing the base cache's four transfer hooks. Each hook turns backslashes in
 * the remote path into forward slashes and performs the transfer. Any exception is turned into a
 * trace message and a false result instead of being allowed to propagate.
 */
namespace Lantedor.AccessControl.Extensions.HID.VertX.Secure.Api.Configurations
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;
    using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Configurations;
    using Lantedor.AccessControl.Extensions.HID.VertX.Interfaces.FS;

    /// <summary>
    /// Extension of <see cref="FileCacheBase"/> for secure access control units.
    /// </summary>
    internal class FileCache : FileCacheBase
    {
        private ICommunicationClient m_communicationClient;

        /// <summary>
        /// Fetched lazily from the owning manager and kept once it is non-null. While the manager
        /// yields null, each access asks again, and the call that follows throws inside the
        /// caller's try block.
        /// </summary>
        private ICommunicationClient CommunicationClient => m_communicationClient ?? (m_communicationClient = ((ConfigurationManager)m_configManager).CommunicationClient);

        protected override bool GetFile(string sRemotePath, string sLocalPath)
        {
            try
            {
                // For example "cfg\db" becomes "cfg/db"; the error trace still shows the path as
                // given.
                var remotePath = sRemotePath.Replace("\\", "/");
                CommunicationClient.DownloadFile(remotePath, sLocalPath);
            }
            catch (Exception exception)
            {
                OnTrace("Error while download file " + sRemotePath + ": " + exception);
                return false;
            }

            return true;
        }

        protected override async Task<bool> GetFileAsync(string sRemotePath, string sLocalPath, CancellationToken token)
        {
            try
            {
                var remotePath = sRemotePath.Replace("\\", "/");
                // A cancelled token surfaces as an exception here, so it is reported as false like
                // any other failure.
                await CommunicationClient.DownloadFileAsync(remotePath, sLocalPath, token);
            }
            catch (Exception exception)
            {
                OnTrace("Error while download file " + sRemotePath + ": " + exception);
                return false;
            }

            return true;
        }

        protected override bool SendFile(string sRemotePath, string sLocalPath)
        {
            // GetFileSize is called before the try block, so it is not covered by the catch below.
            OnTrace("SendFile " + sRemotePath + " (" + GetFileSize(sLocalPath) + ")\r\n");
            string sRemFile = sRemotePath.Replace('\\', '/');

            try
            {
                // Unlike the downloads, the upload returns the client's own boolean, so a failure
                // can come back as false without an exception.
                return CommunicationClient.UploadFile(sRemFile, sLocalPath);
            }
            catch (Exception e)
            {
                OnTrace("Error while upload file " + sRemotePath + ": " + e);
                return false;
            }
        }

        protected override async Task<bool> SendFileAsync(string sRemotePath, string sLocalPath, CancellationToken token)
        {
            OnTrace("SendFile " + sRemotePath + " (" + GetFileSize(sLocalPath) + ")\r\n");
            string sRemFile = sRemotePath.Replace('\\', '/');

            try
            {
                return await CommunicationClient.UploadFileAsync(sRemFile, sLocalPath, token);
            }
            catch (Exception exception)
            {
                OnTrace("Error while upload file " + sRemotePath + ": " + exception);
                return false;
            }
        }

        public FileCache(ConfigurationManagerBase configManager)
            : base(configManager)
        {
        }
    }
}
