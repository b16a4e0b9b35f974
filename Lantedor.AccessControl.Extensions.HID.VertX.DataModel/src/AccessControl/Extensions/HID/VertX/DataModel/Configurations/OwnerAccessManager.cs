using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations;

namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Configurations
{
    /// <summary>
    /// The unit's owner file: which access manager (and on which server) last configured the unit,
    /// so a unit that moved to another access manager gets its file cache cleared.
    /// </summary>
    public sealed class OwnerAccessManager : ConfigurationFileBase
    {
        public OwnerAccessManager(ConfigurationManagerBase oMgr) : base(oMgr)
        {
        }

        public override ConfigurationFile ConfigurationFileType => ConfigurationFile.Owner;

        // Not kept within CfgFile: the owner file is always here (the path CfgFile adds for it), known before CfgFile is read.
        public override string RemoteFolder => "/mnt/data/config/";

        public override string Filename => "owner";

        public override bool IsValid => AccessManagerGuid != Guid.Empty;

        public Guid AccessManagerGuid { get; set; }

        public Guid ServerGuid { get; set; }

        public string AccessManagerName { get; set; }

        /// <summary>Read from the unit itself: the owner is never taken from the local cache.</summary>
        public override bool RetrieveConfig()
        {
            string path = ConfigManager.GetFileBypassingCache(RemoteFolder, Filename);
            if (string.IsNullOrEmpty(path))
            {
                return false;
            }

            m_arrOriginalLines = ReadFile(path);
            return Analyze(m_arrOriginalLines);
        }

        public override async Task<bool> RetrieveConfigAsync(CancellationToken token)
        {
            string path = await ConfigManager.GetFileBypassingCacheAsync(RemoteFolder, Filename, token);
            if (string.IsNullOrEmpty(path))
            {
                return false;
            }

            m_arrOriginalLines = ReadFile(path);
            return Analyze(m_arrOriginalLines);
        }

        public override bool SaveConfig(ISet<GatewayTask> tasksToBeRestarted) =>
            ConfigManager.SetFileBypassingCache(RemoteFolder, Filename, ToString());

        public async Task<bool> SaveConfigAsync(CancellationToken token) => (await SaveConfigBaseAsync(token)).Item1;

        /// <summary>Lines of "key=value"; the file is valid when it names an access manager.</summary>
        protected override bool Analyze(string[] aStrings)
        {
            AccessManagerGuid = Guid.Empty;
            ServerGuid = Guid.Empty;
            AccessManagerName = string.Empty;
            foreach (string line in aStrings)
            {
                int separator = line.IndexOf('=');
                if (line.StartsWith("#") || separator < 0)
                {
                    continue;
                }

                string value = line.Substring(separator + 1).Trim();
                switch (line.Substring(0, separator).Trim())
                {
                    case "AccessManager":
                        Guid.TryParse(value, out Guid accessManager);
                        AccessManagerGuid = accessManager;
                        break;
                    case "Server":
                        Guid.TryParse(value, out Guid server);
                        ServerGuid = server;
                        break;
                    case "Name":
                        AccessManagerName = value;
                        break;
                }
            }

            return IsValid;
        }

        public override string ToString()
        {
            var sb = new StringBuilder("# access manager owning this unit\n");
            sb.Append("AccessManager=").Append(AccessManagerGuid).Append('\n');
            sb.Append("Server=").Append(ServerGuid).Append('\n');
            sb.Append("Name=").Append(AccessManagerName).Append('\n');
            return sb.ToString();
        }
    }
}
