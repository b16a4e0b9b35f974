/*
 * Reads and writes one network interface file in KEY=value form at a fixed path.
 * RetrieveConfigAsync fetches a fresh copy bypassing the cache and hands the lines to Analyze,
 * which copies the boot protocol and three addresses into properties. ToString writes the file
 * back, keeping every other original line and appending the four settings, and SaveConfig sends
 * that text straight to the unit. IsValid needs either DHCP or a parsed static address.
 */
using System.Collections.Generic;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations;

namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Configurations
{
    /// <summary>
    /// The unit's network settings (its Linux interface file, BOOTPROTO, IPADDR, NETMASK, GATEWAY):
    /// read at connection so the unit's descriptor shows how the unit is addressed.
    /// </summary>
    public sealed class NetConfig : ConfigurationFileBase
    {
        public NetConfig(ConfigurationManagerBase oMgr) : base(oMgr)
        {
        }

        /// <summary>Not one of the files the unit's own file list names: its place is fixed.</summary>
        public override ConfigurationFile ConfigurationFileType => ConfigurationFile.Unknown;

        public override string RemoteFolder => "/etc/sysconfig/network-scripts/";

        public override string Filename => "ifcfg-eth0";

        /// <summary>
        /// Valid as soon as either condition holds; NETMASK and GATEWAY are not required, so a
        /// static file with only IPADDR passes.
        /// </summary>
        public override bool IsValid => IsDHCP || StaticIP != null;

        public bool IsDHCP { get; set; }

        public IPAddress StaticIP { get; set; }

        public IPAddress StaticNetMask { get; set; }

        public IPAddress StaticGateway { get; set; }

        /// <summary>
        /// Writes the text from ToString directly to the fixed path, without going through the
        /// cache.
        /// </summary>
        public override bool SaveConfig(ISet<GatewayTask> tasksToBeRestarted) =>
            ConfigManager.SetFileBypassingCache(RemoteFolder, Filename, ToString());

        public override async Task<bool> RetrieveConfigAsync(CancellationToken token)
        {
            string path = await ConfigManager.GetFileBypassingCacheAsync(RemoteFolder, Filename, token);
            // Only a null or empty path counts as failure; any other returned path is read as the
            // file.
            if (string.IsNullOrEmpty(path))
            {
                return false;
            }

            m_arrOriginalLines = ReadFile(path);
            return Analyze(m_arrOriginalLines);
        }

        protected override bool Analyze(string[] aStrings)
        {
            foreach (string line in aStrings)
            {
                // The first = splits key from value, so a value may itself contain =; lines
                // without one are skipped.
                int separator = line.IndexOf('=');
                if (line.StartsWith("#") || separator < 0)
                {
                    continue;
                }

                // Spaces and surrounding double quotes are removed, so BOOTPROTO="DHCP" gives
                // DHCP.
                string value = line.Substring(separator + 1).Trim().Trim('"');
                // Parsed for every line but used only by the address keys; an unparsable value
                // leaves address null, which clears that property.
                IPAddress.TryParse(value, out IPAddress address);
                // Keys are compared trimmed and upper-cased, so "ipaddr " matches IPADDR; a
                // repeated key leaves the last occurrence's value.
                switch (line.Substring(0, separator).Trim().ToUpperInvariant())
                {
                    case "BOOTPROTO":
                        // Compared in lower case, so DHCP and dhcp both count; any other value,
                        // such as static, gives false.
                        IsDHCP = value.ToLowerInvariant() == "dhcp";
                        break;
                    case "IPADDR":
                        StaticIP = address;
                        break;
                    case "NETMASK":
                        StaticNetMask = address;
                        break;
                    case "GATEWAY":
                        StaticGateway = address;
                        break;
                }
            }

            // Returns IsValid, so a file with neither DHCP nor a parsable IPADDR reports failure
            // even though its lines were read.
            return IsValid;
        }

        public override string ToString()
        {
            // Lines the file held that are not network settings are kept as they were.
            var lines = new List<string>();
            // With no original lines yet, nothing is retrieved and only the four generated
            // settings are written.
            foreach (string line in m_arrOriginalLines ?? new string[0])
            {
                // The key is the text before the first =, upper-cased, so existing settings lines
                // in any case are dropped here and replaced below.
                string key = line.Split('=')[0].Trim().ToUpperInvariant();
                if (key != "BOOTPROTO" && key != "IPADDR" && key != "NETMASK" && key != "GATEWAY")
                {
                    lines.Add(line);
                }
            }

            // The four settings are always appended last, even with DHCP; a null address prints as
            // an empty value, as in IPADDR=.
            lines.Add("BOOTPROTO=" + (IsDHCP ? "dhcp" : "static"));
            lines.Add("IPADDR=" + StaticIP);
            lines.Add("NETMASK=" + StaticNetMask);
            lines.Add("GATEWAY=" + StaticGateway);
            // Lines are joined with \n, and the text ends with one.
            return string.Join("\n", lines) + "\n";
        }
    }
}
