// The base of the VertX drivers' file caches: a local copy of each configuration file of one unit, kept
// under the unit's folder, so a file is fetched from the unit once and sent back only when it changed.
// The drivers supply the transfer itself (FTP, SCP or the secure channel).
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Configurations
{
    public abstract class FileCacheBase
    {
        protected readonly ConfigurationManagerBase m_configManager;
        private readonly object m_lock = new object();
        /// <summary>One transfer at a time: the unit's file-transfer client takes one (the connection and its initialisation both use it).</summary>
        private readonly object m_transfer = new object();
        private string m_localFilePath;

        public event VoidDelegate<string> Trace;

        protected FileCacheBase(ConfigurationManagerBase configManager)
        {
            m_configManager = configManager;
        }

        /// <summary>The unit's cache folder; made on first use, which sets LocalFilePathCreated.</summary>
        public string LocalFilePath
        {
            get
            {
                lock (m_lock)
                {
                    if (m_localFilePath == null)
                    {
                        m_localFilePath = Path.Combine(m_configManager.TempFolder, "Cache");
                        if (!Directory.Exists(m_localFilePath))
                        {
                            Directory.CreateDirectory(m_localFilePath);
                            LocalFilePathCreated = true;
                        }
                    }
                    return m_localFilePath;
                }
            }
        }

        /// <summary>True once the cache folder had to be made: nothing of the unit is known locally.</summary>
        public bool LocalFilePathCreated { get; set; }

        protected abstract bool GetFile(string sRemotePath, string sLocalPath);

        protected virtual Task<bool> GetFileAsync(string sRemotePath, string sLocalPath, CancellationToken token)
            => Task.Run(() => GetFile(sRemotePath, sLocalPath), token);

        protected abstract bool SendFile(string sRemotePath, string sLocalPath);

        protected virtual Task<bool> SendFileAsync(string sRemotePath, string sLocalPath, CancellationToken token)
            => Task.Run(() => SendFile(sRemotePath, sLocalPath), token);

        protected void OnTrace(string message) => Trace?.Invoke(message);

        protected static string GetFileSize(string sLocalPath) =>
            File.Exists(sLocalPath) ? new FileInfo(sLocalPath).Length + " bytes" : "no file";

        /// <summary>The local copy of a unit file: the cached one, else fetched from the unit; null when it can't be had.</summary>
        public string GetCachedFile(string remoteFolder, string fileName)
        {
            string local = LocalPathOf(remoteFolder, fileName);
            if (File.Exists(local))
                return local;
            lock (m_transfer)
                return GetFile(RemotePathOf(remoteFolder, fileName), local) && File.Exists(local) ? local : null;
        }

        /// <summary>Fetches a unit file again, over the cached copy; null when it can't be had.</summary>
        public string FetchFile(string remoteFolder, string fileName)
        {
            string local = LocalPathOf(remoteFolder, fileName);
            lock (m_transfer)
                return GetFile(RemotePathOf(remoteFolder, fileName), local) && File.Exists(local) ? local : null;
        }

        public async Task<string> FetchFileAsync(string remoteFolder, string fileName, CancellationToken token)
        {
            string local = LocalPathOf(remoteFolder, fileName);
            return await GetFileAsync(RemotePathOf(remoteFolder, fileName), local, token).ConfigureAwait(false) && File.Exists(local) ? local : null;
        }

        /// <summary>
        /// Keeps the content as the unit's file and sends it when it differs from the cached copy (or always when
        /// bypassing the cache). True when the unit holds the content afterwards; uploaded says whether it was sent.
        /// </summary>
        public bool StoreFile(string remoteFolder, string fileName, string content, bool bypassCache, out bool uploaded)
        {
            string local = LocalPathOf(remoteFolder, fileName);
            uploaded = false;
            if (!bypassCache && File.Exists(local) && File.ReadAllText(local) == content)
                return true;
            string pending = local + ".new";
            File.WriteAllText(pending, content);
            bool sent;
            lock (m_transfer)
                sent = SendFile(RemotePathOf(remoteFolder, fileName), pending);
            if (!sent)
            {
                File.Delete(pending);
                return false;
            }
            Replace(pending, local);
            uploaded = true;
            return true;
        }

        public async Task<Tuple<bool, bool>> StoreFileAsync(string remoteFolder, string fileName, string content, CancellationToken token)
        {
            string local = LocalPathOf(remoteFolder, fileName);
            if (File.Exists(local) && File.ReadAllText(local) == content)
                return Tuple.Create(true, false);
            string pending = local + ".new";
            File.WriteAllText(pending, content);
            if (!await SendFileAsync(RemotePathOf(remoteFolder, fileName), pending, token).ConfigureAwait(false))
            {
                File.Delete(pending);
                return Tuple.Create(false, false);
            }
            Replace(pending, local);
            return Tuple.Create(true, true);
        }

        /// <summary>Forgets every cached file of the unit, so the next reads go to the unit.</summary>
        /// <summary>Sends a file of this machine to the unit as it is (a binary file such as the card database), bypassing the cache.</summary>
        public bool SendLocalFile(string remoteFolder, string fileName, string localPath)
        {
            lock (m_transfer)
                return SendFile(RemotePathOf(remoteFolder, fileName), localPath);
        }

        public void Clear()
        {
            lock (m_lock)
            {
                if (m_localFilePath != null && Directory.Exists(m_localFilePath))
                    Directory.Delete(m_localFilePath, true);
                m_localFilePath = null;
            }
        }

        private static void Replace(string pending, string local)
        {
            if (File.Exists(local))
                File.Delete(local);
            File.Move(pending, local);
        }

        private static string RemotePathOf(string remoteFolder, string fileName) =>
            (remoteFolder ?? string.Empty).Replace('\\', '/').TrimEnd('/') + "/" + fileName;

        private string LocalPathOf(string remoteFolder, string fileName)
        {
            string folder = Path.Combine(LocalFilePath, (remoteFolder ?? string.Empty).Replace('\\', '/').Trim('/').Replace('/', Path.DirectorySeparatorChar));
            Directory.CreateDirectory(folder);
            return Path.Combine(folder, fileName);
        }
    }
}
