using Lantedor.AccessControl.Extensions.HID.VertX;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Device_Configuration;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Helpers;
using Lantedor.Diagnostics.Logging;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Reflection;
using System.Text;


namespace Lantedor.Sentinel.DeviceExtension.VertX.DataModel.Helpers
{
    /// <summary>
    /// Implements IFileTransferClient in order to let us use the FTP support
    /// for all VertX unit files transfer (like log files, battery files, etc.)
    /// </summary>
    public class FtpClient : WebClient, IFileTransferClient
    {
        private ILogger m_logger;
        private bool m_disposed;
        private string m_IP = string.Empty;
        private Lazy<string> m_appPath = new Lazy<string>(() => Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "FtpClientApp.exe"));
        private string m_userName = string.Empty;
        private string m_password = string.Empty;

        /// <summary>
        /// Gets a value indicating whether this IFileTransferClient carries the rootPath within the SetHost method
        /// </summary>
        public bool SupportsRootPath => false;
        private readonly IDatastoreProxy m_dsProxy;

        /// <summary>
        /// Type of IFileTransferClient.
        /// </summary>
        public FileTransferType Type => FileTransferType.FTP;

        /// <summary>
        /// Create a new instance of FtpClient
        /// </summary>
        /// <param name="proxy">The FtpAlternateManager needs the datastore proxy to raise alarms</param>
        public FtpClient(IDatastoreProxy proxy)
        {
            m_dsProxy = proxy;
            // The proxy is set on the shared FTPAlternateManager, so the last client created
            // decides which proxy raises alarms.
            FTPAlternateManager.SetProxy(proxy);
            m_logger = GlobalLogManager.CreateInstanceLogger(this, "FtpClient");
        }

        /// <summary>
        /// Releases any unmanaged resources used by this instance.
        /// </summary>
        /// <param name="disposing">
        /// If <paramref name="disposing"/> is <c>true</c>, <see cref="IDisposable.Dispose"/> has been
        /// called directly or indirectly by a user's code.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            if (!m_disposed)
            {
                m_disposed = true;
                if (disposing)
                {
                    m_logger?.Dispose();
                    // After disposal the logger is swapped for a null logger so later log calls do
                    // not hit a disposed one.
                    m_logger = GlobalLogManager.NullLogger;
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Disconnect from the IFileTransferClient.
        /// </summary>
        public void Disconnect()
        {
        }

        /// <summary>
        /// Downloads a file from the IFileTransferClient.
        /// </summary>
        /// <param name="remotePath">Remote path of the file.</param>
        /// <param name="localPath">Local path of the file.</param>
        public void Download(string remotePath, string localPath)
        {
            try
            {
                // Failure state is tracked per IP, so a unit stays on the helper program until a
                // normal transfer clears it. Helper-program failures throw IOException, which the
                // catch below does not handle.
                if (FTPAlternateManager.IsUnitInFailureState(m_IP))
                {
                    m_logger.TraceDebug("Unit [{0}] is in the FTP failure state. Will try to download using the alternative FTP client.", m_IP);

                    DownloadFromFtpClient(remotePath, localPath);
                }
                else
                {
                    DownloadFile(remotePath, localPath);
                    FTPAlternateManager.ClearUnitFailure(m_IP);
                }
            }
            catch (WebException ex)
            {
                // Only timeouts count toward the failure state; other WebExceptions are passed on
                // without being counted.
                if (IsExceptionThatCausesIssue(ex))
                {
                    m_logger.TraceInformation("Warning: FTP failure detected for the unit [{0}]. Updating the unit failure count.", m_IP);
                    FTPAlternateManager.AddUnitFailure(m_IP);
                    FTPAlternateManager.TriggerFtpAlarmIfNeeded(m_logger);
                }

                throw;
            }
        }

        /// <summary>
        /// Downloads all files from the folder to the local directory while conserving the subdirectories.
        /// </summary>
        /// <param name="remotePath">Parent remote path that is on the server.</param>
        /// <param name="localPath">Local path where we will store these files.</param>
        public void DownloadAllFiles(string remotePath, string localPath)
        {
            // Create the parent directory if it doesn't exist.
            if (!Directory.Exists(localPath))
                Directory.CreateDirectory(localPath);

            // Get a list of all the files in the same remote path
            string[] files = GetFilesInDirectory(remotePath);
            foreach (var file in files)
            {
                // Path.Combine uses backslashes on Windows, and FTP paths need forward slashes.
                string remoteFile = Path.Combine(remotePath, file).Replace('\\', '/');

                // Since files might be located in subdirectories, we need to do a standard copy
                string local = Path.Combine(localPath, file);
                Download(remoteFile, local);
            }
        }

        /// <summary>
        /// Get all the file names in a remote directory.
        /// </summary>
        /// <param name="remotePath"></param>
        /// <returns></returns>
        public string[] GetFilesInDirectory(string remotePath)
        {
            // First, open a FTP request with the LIST command
            if (remotePath.StartsWith("/"))
                remotePath = remotePath.Substring(1);

            var request = (FtpWebRequest)WebRequest.Create(this.BaseAddress + remotePath);
            request.UsePassive = VertXConfiguration.Config.UsePassiveFtp;
            request.Method = "LIST";
            request.Credentials = this.Credentials;

            // Then, list the file names
            System.Collections.Generic.List<string> files = new System.Collections.Generic.List<string>();
            string[] fileInfo = null;
            using (var response = (FtpWebResponse)request.GetResponse())
            using (var sr = new StreamReader(response.GetResponseStream()))
            {
                string rawResponse = sr.ReadToEnd();
                fileInfo = rawResponse.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
            }

            // Finally, parse the name (keep them in a simple format) by using part of the unix convention.
            foreach (string file in fileInfo)
            {
                // To keep the method simple, we only support files, which means you can't download sub directories this way.
                if (file.StartsWith("d"))
                    continue;

                // The name is taken 4 characters after the first colon, which assumes an "HH:MM
                // name" time field. Example: "... Mar 7 09:05 log.txt" gives "log.txt". Lines
                // without a colon are dropped.
                int nDeleteStartIndex = file.IndexOf(':');
                if (nDeleteStartIndex > -1)
                {
                    var name = file.Substring(nDeleteStartIndex + 4);
                    files.Add(name);
                }
            }

            return files.ToArray();
        }

        /// <summary>
        /// Reconnects the the IFileTransferClient.
        /// </summary>
        public void Reconnect()
        {
        }

        /// <summary>
        /// Set the username and password to use to connect to the IFileTransferClient.
        /// </summary>
        /// <param name="userName">Username to use.</param>
        /// <param name="password">Password to use.</param>
        /// <returns>Always returns <c>True</c>.</returns>
        public bool SetCredentials(string userName, string password)
        {
            m_userName = userName;
            m_password = password;
            this.Credentials = new NetworkCredential(userName, password);
            return true;
        }

        /// <summary>
        /// Sets the base address of the IFileTransferClient.
        /// </summary>
        /// <param name="baseAddress">IP address of the host.</param>
        public void SetHost(string baseAddress)
        {
            m_IP = baseAddress;
            // Any URI built from BaseAddress uses the configured FTP port.
            this.BaseAddress = $"ftp://{baseAddress}:{VertXConfiguration.Config.FTPPort}";
        }

        /// <summary>
        /// Uploads a file to the IFileTransferClient from a local file path.
        /// </summary>
        /// <param name="remotePath">Remote path of the file.</param>
        /// <param name="localPath">Local path of the file.</param>
        public void Upload(string remotePath, string localPath)
        {
            try
            {
                if (FTPAlternateManager.IsUnitInFailureState(m_IP))
                {
                    m_logger.TraceDebug("Unit [{0}] is in the FTP failure state. Will try to upload using the alternative FTP client.", m_IP);

                    UploadFromFtpClient(remotePath, localPath);
                }
                else
                {
                    UploadFile(remotePath, localPath);
                    FTPAlternateManager.ClearUnitFailure(m_IP);
                }
            }
            catch (WebException ex)
            {
                if (this.IsExceptionThatCausesIssue(ex))
                {
                    m_logger.TraceInformation("Warning: FTP failure detected for the unit [{0}]. Updating the unit failure count.", m_IP);
                    FTPAlternateManager.AddUnitFailure(m_IP);
                    FTPAlternateManager.TriggerFtpAlarmIfNeeded(m_logger);
                }

                throw;
            }
        }

        /// <summary>
        /// Uploads a file to the IFileTransferClient from a binary stream.
        /// </summary>
        /// <param name="remotePath">Remote path of the file.</param>
        /// <param name="localFile">Binary data to upload.</param>
        public void Upload(string remotePath, Stream localFile)
        {
            // Copy the whole stream into memory.
            using (var memory = new MemoryStream())
            {
                localFile.CopyTo(memory);
                byte[] data = memory.ToArray();

                // The whole stream is held in memory first, so memory use grows with file size.
                // This overload skips the failure-state and fallback handling. UploadData closes the data stream before it
                // waits for the server's answer (Mono's OpenWrite stream waits first and never ends).
                this.UploadData(remotePath, data);
            }
        }

        /// <summary>
        /// Helper function that set an option that is not available when using Upload/DownloadFile
        /// </summary>
        /// <param name="address">address of the resource</param>
        /// <returns>A WebRequest that has an default Option UsePassive set from the Config File</returns>
        protected override WebRequest GetWebRequest(Uri address)
        {
            var webrequest = base.GetWebRequest(address);
            if (webrequest is FtpWebRequest ftpWebRequest)
            {
                // WebClient does not expose passive mode, so it is set on each FTP request it
                // creates.
                ftpWebRequest.UsePassive = VertXConfiguration.Config.UsePassiveFtp;
            }
            return webrequest;
        }

        private void DownloadFromFtpClient(string remotePath, string localPath)
        {
            if (File.Exists(m_appPath.Value))
            {
                // Quoted values are escaped so spaces or quotes cannot split them into extra
                // arguments. The IP and remote path are passed unquoted, so a space in either one
                // splits the argument.
                string arguments = $"d \"{EscapeQuotedArgument(m_userName)}\" \"{EscapeQuotedArgument(m_password)}\" {m_IP} \"{EscapeQuotedArgument(localPath)}\" {remotePath} {VertXConfiguration.Config.UsePassiveFtp}";

                if (m_logger.IsDebugEnabled)
                {
                    // The password is masked in the logged copy of the arguments.
                    string logCredentials = $"d \"{m_userName}\" \"{"****"}\" {m_IP} \"{localPath}\" {remotePath} {VertXConfiguration.Config.UsePassiveFtp}";
                    m_logger.TraceDebug("Starting the alternative FTP client with the following arguments: {0}", logCredentials);
                }

                var ftpProc = Process.Start(m_appPath.Value, arguments);
                // After a 30 min timeout the process is killed and an IOException is thrown.
                // A missing helper program is only logged.
                if (!ftpProc.WaitForExit((int)TimeSpan.FromMinutes(30).TotalMilliseconds))
                {
                    m_logger.TraceInformation("Warning: The alternative FTP client did not exit in the expected amount of time. Killing the process.");
                    ftpProc.Kill();
                    throw new IOException("FTPClientApp did not exit in the expected amount of time.");
                }
                else
                {
                    var ftpExitCode = ftpProc.ExitCode;
                    m_logger.TraceDebug("The alternative FTP client exited with code {0}", ftpExitCode);

                    if (ftpExitCode != 0)
                        throw new IOException("FTPClientApp returned error code: " + ftpExitCode);
                }
            }
            else
            {
                m_logger.TraceInformation("Error: Could not start the alternative FTP client. The file doesn't exist: {0}", m_appPath.Value);
            }
        }

        private void UploadFromFtpClient(string remotePath, string localPath)
        {
            if (File.Exists(m_appPath.Value))
            {
                string arguments = $"u \"{EscapeQuotedArgument(m_userName)}\" \"{EscapeQuotedArgument(m_password)}\" {m_IP} \"{EscapeQuotedArgument(localPath)}\" {remotePath} {VertXConfiguration.Config.UsePassiveFtp}";

                if (m_logger.IsDebugEnabled)
                {
                    string logCredentials = $"u \"{m_userName}\" \"{"****"}\" {m_IP} \"{localPath}\" {remotePath} {VertXConfiguration.Config.UsePassiveFtp}";
                    m_logger.TraceDebug("Starting the alternative FTP client with the following arguments: {0}", logCredentials);
                }

                var ftpProc = Process.Start(m_appPath.Value, arguments);
                if (!ftpProc.WaitForExit((int)TimeSpan.FromMinutes(30).TotalMilliseconds))
                {
                    m_logger.TraceInformation("Warning: The alternative FTP client did not exit in the expected amount of time. Killing the process.");
                    ftpProc.Kill();
                    throw new IOException("FTPClientApp did not exit in the expected amount of time.");
                }
                else
                {
                    var ftpExitCode = ftpProc.ExitCode;
                    m_logger.TraceDebug("The alternative FTP client exited with code {0}", ftpExitCode);

                    if (ftpExitCode != 0)
                        throw new IOException("FTPClientApp returned error code: " + ftpExitCode);
                }
            }
            else
            {
                m_logger.TraceInformation("Error: Could not start the alternative FTP client. The file doesn't exist: {0}", m_appPath.Value);
            }
        }

        /// <summary>
        /// Escapes a value so that it stays a single argument when placed between double quotes on a command line.
        /// </summary>
        private static string EscapeQuotedArgument(string value)
        {
            // Null and empty values both become "", which appears as "" on the command line.
            if (string.IsNullOrEmpty(value))
                return string.Empty;

            var sb = new StringBuilder(value.Length + 8);
            int backslashes = 0;
            foreach (char c in value)
            {
                // Backslashes are counted rather than written, since their escaping depends on the
                // next character.
                if (c == '\\')
                {
                    backslashes++;
                    continue;
                }

                if (c == '"')
                {
                    // Backslashes before a quote are doubled and one more escapes the quote
                    // itself. Example: a\" becomes a\\\".
                    sb.Append('\\', backslashes * 2 + 1);
                    sb.Append('"');
                }
                else
                {
                    sb.Append('\\', backslashes);
                    sb.Append(c);
                }
                backslashes = 0;
            }
            // Trailing backslashes are doubled so they do not escape the closing quote added by
            // the caller.
            sb.Append('\\', backslashes * 2);
            return sb.ToString();
        }

        private bool IsExceptionThatCausesIssue(WebException ex)
        {
            // The only exception that we care about:
            //   'The operation has timed out'
            if (ex.Message.Contains("The operation has timed out"))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Connection is automatically done
        /// </summary>
        public void EnsureConnected()
        {
        }
    }
}
