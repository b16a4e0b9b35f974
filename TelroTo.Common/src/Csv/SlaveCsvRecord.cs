/*
 * Holds one machine's row of report data: for each product it has the build number and friendly
 * name of the actual version and of the update version, plus update fields, the last sync time, a
 * server flag, installed features and connection state. Records sort with servers first and then
 * by name, so sorting a list of them groups all servers at the top.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace TelroTo.Common.Csv
{
    public class SlaveCsvRecord : IComparable
    {
        public string Name { get; set; }
        public string SecurityCenterActualVersionBuildNumber { get; set; }
        public string SecurityCenterActualVersionFriendlyName { get; set; }
        public string SecurityCenterUpdateVersionBuildNumber { get; set; }
        public string SecurityCenterUpdateVersionFriendlyName { get; set; }

        public string SecurityCenterSdkActualVersionBuildNumber { get; set; }
        public string SecurityCenterSdkActualVersionFriendlyName { get; set; }
        public string SecurityCenterSdkUpdateVersionBuildNumber { get; set; }
        public string SecurityCenterSdkUpdateVersionFriendlyName { get; set; }

        public string SecurityCenterMobileActualVersionBuildNumber { get; set; }
        public string SecurityCenterMobileActualVersionFriendlyName { get; set; }
        public string SecurityCenterMobileUpdateVersionBuildNumber { get; set; }
        public string SecurityCenterMobileUpdateVersionFriendlyName { get; set; }

        public string StreamvaultControlPanelActualVersionBuildNumber { get; set; }
        public string StreamvaultControlPanelActualVersionFriendlyName { get; set; }
        public string StreamvaultControlPanelUpdateVersionBuildNumber { get; set; }
        public string StreamvaultControlPanelUpdateVersionFriendlyName { get; set; }
        public string SystemAvailabilityMonitorUpdate { get; set; }

        public string LorleTroUpdate { get; set; }
        public string WindowsUpdate { get; set; }
        public DateTime LastSync { get; set; }
        public bool IsServer { get; set; }
        public string InstalledFeatures { get; set; }
        public string ConnectionState { get; set; }
        /// <summary>
        /// Orders servers before non-servers, then by Name using culture-sensitive
        /// string.CompareTo. Any other object, including null, returns 1, so this record sorts
        /// ahead of it. For a server named "B" and a non-server named "A", the result is -1, so "B"
        /// comes first. A null Name on this instance throws NullReferenceException when two records
        /// share the same IsServer value.
        /// </summary>
        public int CompareTo(object obj)
        {
            if (!(obj is SlaveCsvRecord other))
            {
                return 1;
            }
            if (IsServer && !other.IsServer)
            {
                return -1;
            }

            if (!IsServer && other.IsServer)
            {
                return 1;
            }

            return Name.CompareTo(other.Name);
        }
    }
}
