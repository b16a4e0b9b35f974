/*
 * Gathers identifying facts about the local Windows machine: its account-domain SID through the
 * WinNT directory provider, BIOS serial numbers and Ethernet or Wi-Fi MAC addresses through WMI,
 * and whether the OS is 64-bit. The serial and MAC methods return comma-separated lists and turn
 * any failure into an empty string, while the SID method lets exceptions escape. The MAC lookup
 * maps each .NET network interface name to a WMI adapter with a LIKE query on its connection name.
 */
using System;
using System.Collections.Generic;
using System.DirectoryServices;
using System.Linq;
using System.Management;
using System.Net.NetworkInformation;
using System.Security.Principal;

namespace TelroTo.Common.Helpers
{
    public class ComputerManager : IComputerManager
    {
        public SecurityIdentifier GetWindowsSecurityIdentifier()
        {
            // Reads objectSID from the first child of the computer entry; First throws when the
            // entry has no children.
            var id = (byte[])new DirectoryEntry($"WinNT://{Environment.MachineName},Computer").Children.Cast<DirectoryEntry>().First().InvokeGet("objectSID");
            // AccountDomainSid keeps the domain portion of the account SID and drops the final
            // relative ID.
            return new SecurityIdentifier(id, 0).AccountDomainSid;
        }

        public string GetHardwareSerialNumber()
        {
            try
            {
                List<string> macAddresses = new List<string>();

                using (var management = new ManagementClass("Win32_Bios"))
                {
                    // Null serial values are skipped and the rest are trimmed. Several BIOS
                    // instances give a list such as "A1,B2", and none gives an empty string.
                    macAddresses.AddRange(management.GetInstances().Cast<ManagementBaseObject>().Select(bios => bios.Properties["SerialNumber"].Value).Where(serialNumber => serialNumber != null).Select(serialNumber => serialNumber.ToString().Trim()));
                }

                return string.Join(",", macAddresses);
            }
            catch
            {
                return string.Empty;
            }
        }

        public string GetMacAddresses()
        {
            try
            {                
                // Only Ethernet and 802.11 interfaces are kept. An interface whose name has no WMI
                // adapter, or whose adapter has no MACAddress, is dropped rather than failing the
                // whole list.
                var macAddresses = NetworkInterface.GetAllNetworkInterfaces()
                                                    .Where(i => i.NetworkInterfaceType == NetworkInterfaceType.Ethernet || i.NetworkInterfaceType == NetworkInterfaceType.Wireless80211)
                                                    .Select(networkInterface => GetWmiNetworkAdapter(networkInterface.Name))
                                                    .Where(networkAdapter => networkAdapter != null)
                                                    .Select(networkAdapter => networkAdapter["MACAddress"])
                                                    .Where(macAddress => macAddress != null)
                                                    .Select(macAddress => macAddress.ToString().Trim()).ToList();

                return string.Join(",", macAddresses);
            }
            catch
            {
                return string.Empty;
            }
        }

        public string GetOperatingSystemBitness()
        {
            try
            {
                // This reports the OS, not the process, so a 32-bit process on 64-bit Windows
                // still gets "64".
                if (Environment.Is64BitOperatingSystem)
                {
                    return "64";
                }
                return "32";
            }
            catch
            {
                return string.Empty;
            }
        }

        private static ManagementBaseObject GetWmiNetworkAdapter(string networkConnectionId)
        {
            // The escaped name is matched as a substring with LIKE '%...%', and only the first hit
            // is returned. A null name becomes the pattern '%%', which matches any adapter.
            ManagementObjectSearcher networkAdapterSearcher = new ManagementObjectSearcher(new SelectQuery("Win32_NetworkAdapter", $"NetConnectionID LIKE '%{EscapeWqlString(networkConnectionId)}%'"));
            ManagementObjectCollection.ManagementObjectEnumerator wmiIterator = networkAdapterSearcher.Get().GetEnumerator();
            if (!wmiIterator.MoveNext())
            {
                return null;
            }

            return wmiIterator.Current;
        }

        private static string EscapeWqlString(string value)
        {
            // Backslashes are doubled first, so the backslashes added before quotes are not
            // doubled again. For example "Wi-Fi 'Home'" becomes "Wi-Fi \'Home\'".
            return (value ?? string.Empty).Replace("\\", "\\\\").Replace("'", "\\'");
        }
    }
}
