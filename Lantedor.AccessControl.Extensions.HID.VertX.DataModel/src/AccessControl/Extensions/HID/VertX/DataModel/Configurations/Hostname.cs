/*
 * Reads the controller's hostname file in /etc/conf.d as a read-only configuration item.
 * RetrieveConfig fetches the file through the configuration manager, bypassing its cache, and
 * ReadFile turns it into the line array that Analyze reads. SaveConfig writes nothing, so changing
 * Name only sets IsDirty. The whole item is skipped when the base class reports
 * NewFirmware231Detected.
 */
using System.Collections.Generic;

using Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Device_Configuration;

namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Configurations
{
    public sealed class Hostname : ConfigurationFileBase
    {
        private string m_sHostname = string.Empty;

        public string Name
        {
            get
            {
                return m_sHostname;
            }
            set
            {
                // string.Compare is culture-aware and case-sensitive. IsDirty is set only when the
                // text differs, so assigning the same name leaves the flag unchanged.
                if (0 != string.Compare(m_sHostname, value))
                {
                    m_sHostname = value;
                    IsDirty = true;
                }
            }
        }

        public override ConfigurationFile ConfigurationFileType { get { return ConfigurationFile.EtcConfdHostname; } }
        public override string RemoteFolder { get { return "/etc/conf.d/"; } }
        public override string Filename { get { return "hostname"; } }
        public override bool IsValid { get { return true; } }
        public override bool Skip { get { return NewFirmware231Detected; } }


        public Hostname(ConfigurationManagerBase oConfigManager)
            : base(oConfigManager)
        { }

        public override bool RetrieveConfig()
        {
            // A missing or empty file makes RetrieveConfig return false without touching the
            // stored name.
            string configFile = ConfigManager.GetFileBypassingCache(RemoteFolder, Filename);
            if (string.IsNullOrEmpty(configFile))
                return false;

            m_arrOriginalLines = ReadFile(configFile);

            Analyze(m_arrOriginalLines);
            return true;
        }

        public override bool SaveConfig(ISet<GatewayTask> tasksToBeRestarted)
        {
            // This is read only so nothing to save
            return true;
        }

        public override string ToString()
        {
            // For example, the name door-1 gives HOSTNAME="door-1", and a null name gives
            // HOSTNAME="".
            return string.Format("HOSTNAME=\"{0}\"", Name ?? string.Empty);
        }

        protected override bool Analyze(string[] aStrings)
        {
            // clear dirty flag
            IsDirty = false;

            // Only a file of exactly one line is taken, as the whole raw line; any other line
            // count keeps the previous name. The field is set directly, so IsDirty stays cleared
            // after loading.
            if (aStrings.Length == 1)
            {
                m_sHostname = aStrings[0];
            }

            OnTrace(" Hostname: " + m_sHostname);

            return IsValid;
        }
    }
}
