using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Helpers;

namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Configurations
{
    /// <summary>
    /// A copy, on this machine, of the files of one unit: a file read from the unit is kept under the
    /// unit's folder of the VertX file cache at its remote path, and a file sent to it is kept there too,
    /// so that the next read needs no transfer. Each driver moves the files its own way.
    /// </summary>
    public abstract class FileCacheBase
    {
        protected readonly ConfigurationManagerBase m_configManager;
        private string m_localFilePath;

        protected FileCacheBase(ConfigurationManagerBase configManager)
        {
            m_configManager = configManager;
        }

        public event VoidDelegate<string> Trace;

        /// <summary>Set when the unit's cache folder had to be made: the unit then gets all its files again.</summary>
        public bool LocalFilePathCreated { get; set; }

        /// <summary>The unit's folder of the cache, named after its MAC address.</summary>
        public string LocalFilePath
        {
            get
            {
                if (m_localFilePath == null)
                {
                    string path = Path.Combine(VertXFileLocation.GetVertXFileCachePath(true),
                        VertXFileLocation.ConvertMacAddressToValidPathFormat(m_configManager.MacAddress ?? string.Empty));
                    if (VertXFileLocation.CreateFolderIfNecessary(path))
                    {
                        LocalFilePathCreated = true;
                    }
                    m_localFilePath = path;
                }
                return m_localFilePath;
            }
        }

        /// <summary>Copies a file of the unit to a file of this machine.</summary>
        protected abstract bool GetFile(string sRemotePath, string sLocalPath);

        /// <summary>Copies a file of this machine to the unit.</summary>
        protected abstract bool SendFile(string sRemotePath, string sLocalPath);

        protected virtual Task<bool> GetFileAsync(string sRemotePath, string sLocalPath, CancellationToken token)
            => Task.Run(() => GetFile(sRemotePath, sLocalPath), token);

        protected virtual Task<bool> SendFileAsync(string sRemotePath, string sLocalPath, CancellationToken token)
            => Task.Run(() => SendFile(sRemotePath, sLocalPath), token);

        /// <summary>The cached copy of a file of the unit, read from the unit when there is none or when bypassing the cache; null when the unit could not give it.</summary>
        public string Get(string sRemotePath, bool bypassCache)
        {
            string local = CachedPath(sRemotePath);
            if (!bypassCache && File.Exists(local))
                return local;
            return GetFile(sRemotePath, local) ? local : null;
        }

        public async Task<string> GetAsync(string sRemotePath, bool bypassCache, CancellationToken token)
        {
            string local = CachedPath(sRemotePath);
            if (!bypassCache && File.Exists(local))
                return local;
            return await GetFileAsync(sRemotePath, local, token).ConfigureAwait(false) ? local : null;
        }

        /// <summary>Sends a file to the unit and keeps it as the cached copy (unless bypassing the cache).</summary>
        public bool Set(string sRemotePath, string sLocalPath, bool bypassCache)
        {
            if (!SendFile(sRemotePath, sLocalPath))
                return false;
            Keep(sRemotePath, sLocalPath, bypassCache);
            return true;
        }

        public async Task<bool> SetAsync(string sRemotePath, string sLocalPath, bool bypassCache, CancellationToken token)
        {
            if (!await SendFileAsync(sRemotePath, sLocalPath, token).ConfigureAwait(false))
                return false;
            Keep(sRemotePath, sLocalPath, bypassCache);
            return true;
        }

        /// <summary>Forgets every cached file of the unit: the next reads go to the unit.</summary>
        public void Clear()
        {
            if (Directory.Exists(LocalFilePath))
            {
                foreach (string file in Directory.GetFiles(LocalFilePath, "*", SearchOption.AllDirectories))
                    File.Delete(file);
            }
        }

        private void Keep(string sRemotePath, string sLocalPath, bool bypassCache)
        {
            string cached = CachedPath(sRemotePath);
            if (bypassCache)
            {
                if (File.Exists(cached))
                    File.Delete(cached);
            }
            else if (!string.Equals(Path.GetFullPath(cached), Path.GetFullPath(sLocalPath), StringComparison.OrdinalIgnoreCase))
            {
                File.Copy(sLocalPath, cached, true);
            }
        }

        private string CachedPath(string sRemotePath)
        {
            string relative = sRemotePath.Replace('\\', '/').TrimStart('/').Replace('/', Path.DirectorySeparatorChar);
            string local = Path.Combine(LocalFilePath, relative);
            Directory.CreateDirectory(Path.GetDirectoryName(local));
            return local;
        }

        protected void OnTrace(string message)
        {
            Trace?.Invoke(message);
        }

        protected static string GetFileSize(string sLocalPath)
        {
            return File.Exists(sLocalPath) ? DiskSpaceFetcher.GetHumanReadableMemorySize(new FileInfo(sLocalPath).Length) : "missing";
        }
    }
}
