/*
 * Reads machine state from the Windows registry and from installer data: installed products from
 * the Uninstall keys, pending-reboot markers, OEM and BIOS identifiers, the OS build, the .NET
 * Framework release, SQL Server Express instances and per-user local app data folders. It also
 * writes one flag value. Product queries go through GetUninstallRegistryValue, which matches each
 * uninstall entry's DisplayName against a regex and collects one other value from the matching
 * entries. That method searches the 32-bit view and falls back to the 64-bit view only when
 * nothing matched. Version lookups run that scan again for each display name, with the name
 * escaped and anchored, so every name costs a full pass over the Uninstall key. A missing key or
 * value mostly yields null, an empty string or false rather than an exception.
 */
using TelroTo.Common.Extensions;
using TelroTo.Common.Models;
using Lantedor.Deployment;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace TelroTo.Common.Helpers
{
    [ExcludeFromCodeCoverage]
    public class RegistryManager : IRegistryManager
    {
        /// <summary>
        /// Names of values read from each Uninstall subkey. They are protected so subclasses
        /// calling the protected scan overloads can pass them.
        /// </summary>
        protected const string DISPLAY_NAME_KEY = "DisplayName";
        protected const string DISPLAY_VERSION_KEY = "DisplayVersion";
        private const string INSTALL_LOCATION_KEY = "InstallLocation";
        protected const string SOFTWARE_UNINSTALL_ROOT_REGISTER_KEY = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall";
        private const string MODEL_NAME_REGISTRY_KEY = @"SOFTWARE\Microsoft\Windows\CurrentVersion\OEMInformation";

        // Security Center Registry Key values.
        private const string SECURITY_CENTER_REGISTRY_KEY = @"Software\Wow6432Node\Lantedor\Security Center";
        private const string SECURITY_CENTER_COMPACT_KEY_NAME = "Compact";

        // PreReq Check values.
        private const string SERVICES_REBOOT_REQUIRED_REGISTRY_KEY = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Component Based Servicing";
        /// <summary>
        /// These are subkey names, not value names; their presence under the servicing key marks a
        /// pending reboot in RebootRequired.
        /// </summary>
        private const string SERVICES_REBOOT_REQUIRED_SUBKEY = "RebootRequired";
        private const string SERVICES_REBOOT_PENDING_SUBKEY = "RebootPending";
        private const string WINDOWS_UPDATE_REBOOT_REQUIRED_REGISTRY_KEY = @"SOFTWARE\Microsoft\Windows\CurrentVersion\WindowsUpdate\Auto Update";
        private const string WINDOWS_UPDATE_REBOOT_REQUIRED_SUBKEY = "RebootRequired";
        private const string FILE_RENAME_REBOOT_REQUIRED_REGISTRY_KEY = @"SYSTEM\CurrentControlSet\Control\Session Manager";
        /// <summary>
        /// A value name, not a subkey, so it is checked with DoesValueExist.
        /// </summary>
        private const string FILE_RENAME_PENDING_REBOOT_VALUE = "PendingFileRenameOperations";
        private const string NET_FRAMEWORK_VERSION_REGISTRY_KEY = @"SOFTWARE\Microsoft\NET Framework Setup\NDP\v4\Full";

        // OperatingSystemBuildInfo values.
        private const string OS_VERSION_REGISTRY_KEY = @"SOFTWARE\Microsoft\Windows NT\CurrentVersion";
        private const string OS_PRODUCT_NAME_KEY_NAME = "ProductName";
        private const string OS_BUILD_VERSION_KEY_NAME = "CurrentBuild";
        private const string OS_UPDATE_BUILD_REVISION_KEY_NAME = "UBR";
        private const string OS_RELEASE_ID_KEY_NAME = "ReleaseId";
        private const string OS_EDITION_ID_KEY_NAME = "EditionID";
        private const string OS_INSTALLATION_TYPE_KEY_NAME = "InstallationType";

        /// <summary>
        /// &lt;SID&gt; is replaced with each HKEY_USERS subkey name. The full path includes the
        /// hive prefix because Registry.GetValue needs one.
        /// </summary>
        private const string REGISTRY_KEY_FOLDERS = @"HKEY_USERS\<SID>\Software\Microsoft\Windows\CurrentVersion\Explorer\Shell Folders";
        private const string APP_DATA_REGISTRY_VALUE = "Local AppData";

        private const string SQL_SERVER_REGISTRY_KEY = @"SOFTWARE\Microsoft\Microsoft SQL Server";
        private const string SQL_SERVER_INSTANCE_NAMES_REGISTRY_KEY = @"Instance Names\SQL";
        private const string SQL_SERVER_SETUP_REGISTRY_KEY = "Setup";
        /// <summary>
        /// Compared by exact, case-sensitive string equality with the instance's Setup Edition
        /// value.
        /// </summary>
        private const string SQL_SERVER_EXPRESS_EDITION = "Express Edition";

        private const string SQL_SERVER_INSTALLED_INSTANCES_VALUE_NAME = "InstalledInstances";
        private const string SQL_SERVER_EDITION_VALUE_NAME = "Edition";
        private const string SQL_SERVER_VERSION_VALUE_NAME = "Version";

        /// <summary>
        /// Returns every matching DisplayName from whichever view matched first. Duplicates are
        /// kept, and no match gives an empty list.
        /// </summary>
        public List<string> GetProductNamesByProductNameRegex(string productNameRegex)
        {
            return GetUninstallRegistryValue(productNameRegex, DISPLAY_NAME_KEY);
        }

        public string GetProductName(string productNameRegex, Version version)
        {
            return GetProductNamesByProductNameRegex(productNameRegex)
                .Select(displayName => new
                {
                    displayName,
                    displayVersion = InternalGetProductVersionByProductNameRegex($"^{Regex.Escape(displayName)}$"),
                })
                .Where(t => version == t.displayVersion)
                .Select(t => t.displayName)
                .FirstOrDefault();
        }

        /// <summary>
        /// Makes two passes: the first finds the highest version among the matches, the second
        /// returns the first name with that version. If no match has a parsable version, both sides
        /// are null, so the first name whose version is null is returned. No matching names gives
        /// null.
        /// </summary>
        public string GetLatestProductNameByProductNameRegex(string productNameRegex)
        {
            var productNames = GetProductNamesByProductNameRegex(productNameRegex);
            var maxVersion = GetProductVersionByProductNames(productNames);

            return productNames
                .Select(displayName => new
                {
                    displayName,
                    displayVersion = InternalGetProductVersionByProductNameRegex($"^{Regex.Escape(displayName)}$"),
                })
                .Where(t => t.displayVersion == maxVersion)
                .Select(t => t.displayName)
                .FirstOrDefault();
        }

        /// <summary>
        /// Null versions are skipped. While maxVersion is still null, any value, null included,
        /// replaces it; after that, nulls fail the null check. For example, null, 1.2, 1.10 gives
        /// null, then 1.2, then 1.10, because a minor of 10 is greater than 2. An empty sequence,
        /// or one where no version parses, gives null.
        /// </summary>
        public Version GetProductVersionByProductNames(IEnumerable<string> productNames)
        {
            Version maxVersion = null;
            foreach (var productName in productNames)
            {
                // Escaping and anchoring turn the name into an exact, case-sensitive DisplayName
                // match, so characters such as '+' or '(' in product names are taken literally.
                Version productVersion = InternalGetProductVersionByProductNameRegex($"^{Regex.Escape(productName)}$");
                if (maxVersion == null)
                {
                    maxVersion = productVersion;
                    continue;
                }

                if (productVersion != null && productVersion.CompareTo(maxVersion) == 1)
                {
                    maxVersion = productVersion;
                }
            }

            return maxVersion;
        }

        /// <summary>
        /// Gets the max product version by a display name regular expression.
        /// </summary>
        /// <param name="productNameRegex">Display name regular expression. Example: "Security Center(|$)"</param>
        /// <returns>Max product version by display name regular expression.</returns>
        public Version GetProductVersionByProductNameRegex(string productNameRegex)
        {
            var productVersions = GetProductNamesByProductNameRegex(productNameRegex);
            return GetProductVersionByProductNames(productVersions);
        }

        /// <summary>
        /// Gets a product version by the display name.
        /// </summary>
        /// <param name="productName">Display name exact match. Example: "AutoUpdate Service 5.6.1.6"</param>
        /// <returns>A specific installed product version by display name.</returns>
        public Version GetProductVersionByProductName(string productName)
        {
            // Wraps the name in a one-element list, so the result is that entry's version or null.
            return GetProductVersionByProductNames(new List<string> { productName });
        }

        public string GetProductInstalledLocationByProductName(string productName)
        {
            // Escaped and anchored for an exact match. Entries without an InstallLocation value
            // are dropped by the scan, so the result is the first location found, or an empty
            // string.
            string productNameRegex = $"^{Regex.Escape(productName)}$";
            return GetUninstallRegistryValue(productNameRegex, INSTALL_LOCATION_KEY).FirstOrDefault()
                ?? string.Empty;
        }

        public string GetProductInstalledLocationByProductNameRegex(string productNameRegex)
        {
            return GetUninstallRegistryValue(productNameRegex, INSTALL_LOCATION_KEY).FirstOrDefault()
                ?? string.Empty;
        }

        public Version GetProductVersionByInstallerLocation(string installerLocation)
        {
            // Checked first so that a missing path raises ArgumentException before the installer
            // database is opened.
            if (!File.Exists(installerLocation))
            {
                throw new ArgumentException("The specified file path cannot be found.", installerLocation);
            }

            using (var installerDatabase = new Lantedor.Deployment.Database(installerLocation))
            {
                // Reads ProductVersion from the installer's Property table. A missing row or
                // unparsable text leaves tempoVersion null. Unlike the registry lookups, this
                // result is not normalized, so 5.6 stays 5.6 with Build -1.
                Version.TryParse(installerDatabase.ExecuteScalar("SELECT `Value` FROM `Property` WHERE `Property` = 'ProductVersion'") as string, out var tempoVersion);
                return tempoVersion;
            }
        }

        public List<string> GetProductFeatures(string productNameRegex, Version productVersion)
        {
            // First resolves the exact display name for the regex and version. Features are then
            // taken from the installed product whose ProductName equals that name, keeping only
            // features installed locally. No such product yields an empty list.
            string installerName = GetProductName(productNameRegex, productVersion);

            List<string> featuresName = new List<string>();
            ProductInstallation productInstallationDescription = ProductInstallation.AllProducts.FirstOrDefault(x => x.ProductName == installerName);
            if (productInstallationDescription != null)
            {
                featuresName.AddRange(productInstallationDescription.Features
                    .Where(feature => feature.State == InstallState.Local)
                    .Select(feature => feature.FeatureName));
            }

            return featuresName;
        }

        /// <summary>
        /// Common method that will validate if any registry is enabling PreReqInstallationStep.
        /// </summary>
        /// <returns>True if a reboot is needed and stops the PreReqInstallationStep.</returns>
        public bool RebootRequired()
        {
            // All four checks run before the results are combined, and each probes the 32-bit view
            // and then the 64-bit view. Any one marker means a reboot is pending.
            var rebootRequiredFound = DoesSubkeyExist(SERVICES_REBOOT_REQUIRED_REGISTRY_KEY, SERVICES_REBOOT_REQUIRED_SUBKEY);
            var rebootPendingFound = DoesSubkeyExist(SERVICES_REBOOT_REQUIRED_REGISTRY_KEY, SERVICES_REBOOT_PENDING_SUBKEY);
            var windowsUpdateRebootRequiredFound = DoesSubkeyExist(WINDOWS_UPDATE_REBOOT_REQUIRED_REGISTRY_KEY, WINDOWS_UPDATE_REBOOT_REQUIRED_SUBKEY);
            var fileRenameRebootRequiredFound = DoesValueExist(FILE_RENAME_REBOOT_REQUIRED_REGISTRY_KEY, FILE_RENAME_PENDING_REBOOT_VALUE);

            return rebootRequiredFound || rebootPendingFound || windowsUpdateRebootRequiredFound || fileRenameRebootRequiredFound;
        }

        public string GetSvModel()
        {
            // Reads the OEM Model value from the 64-bit view; a missing key or value gives an
            // empty string.
            using (var hklm = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64))
            using (var subKey = hklm.OpenSubKey(MODEL_NAME_REGISTRY_KEY))
            {
                var svModel = string.Empty;
                if (subKey != null)
                {
                    var intermediaryValue = subKey.GetValue("Model");
                    svModel = intermediaryValue != null ? intermediaryValue.ToString() : string.Empty;
                }

                return svModel;
            }
        }

        public int? GetNetFrameworkVersion()
        {
            using (var hklm = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64))
            using (var subKey = hklm.OpenSubKey(NET_FRAMEWORK_VERSION_REGISTRY_KEY))
            {
                int? netFrameworkVersion = null;
                if (subKey != null)
                {
                    var intermediaryValue = subKey.GetValue("Release");
                    if (intermediaryValue != null)
                    {
                        // Release is read as an integer release number, not a version string. It
                        // is null when the key or the value is absent.
                        netFrameworkVersion = Convert.ToInt32(intermediaryValue.ToString());
                    }
                }

                return netFrameworkVersion;
            }
        }

        public Version GetSqlServerExpressVersion(string instance)
        {
            // A null or empty instance name returns null, as does each later miss.
            if (instance.IsNullOrEmpty())
            {
                return null;
            }

            using (var hklm = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64))
            using (var sqlServerBaseKey = hklm.OpenSubKey(SQL_SERVER_REGISTRY_KEY))
            {
                if (sqlServerBaseKey == null)
                {
                    return null;
                }

                // Get list of installed instances.
                var installedInstances = sqlServerBaseKey.GetValue(SQL_SERVER_INSTALLED_INSTANCES_VALUE_NAME) as string[];
                // InstalledInstances is a multi-string value. The requested name must appear in
                // it, compared case-insensitively, before its ID is looked up.
                if (installedInstances.IsNullOrEmpty() || !installedInstances.Any(installedInstance => installedInstance.Equals(instance, StringComparison.InvariantCultureIgnoreCase)))
                {
                    return null;
                }

                // Find the instance id.
                string intanceId = null;
                using (var sqlInstanceNamesKey = sqlServerBaseKey.OpenSubKey(SQL_SERVER_INSTANCE_NAMES_REGISTRY_KEY))
                {
                    // Instance Names\SQL maps each instance name to an ID, and that ID names the
                    // subkey holding the instance's Setup data.
                    intanceId = sqlInstanceNamesKey?.GetValue(instance)?.ToString();
                }

                if (intanceId == null)
                {
                    return null;
                }

                // Verify the edition.
                using (var setupKey = sqlServerBaseKey.OpenSubKey($@"{intanceId}\{SQL_SERVER_SETUP_REGISTRY_KEY}"))
                {
                    // Only Express Edition passes. Any other edition, or a missing Setup key or
                    // Edition value, returns null.
                    if (setupKey?.GetValue(SQL_SERVER_EDITION_VALUE_NAME)?.ToString() != SQL_SERVER_EXPRESS_EDITION)
                    {
                        return null;
                    }

                    // A Version value that fails to parse also returns null.
                    return Version.TryParse(setupKey?.GetValue(SQL_SERVER_VERSION_VALUE_NAME)?.ToString(), out var configuredVersion)
                        ? configuredVersion
                        : null;
                }
            }
        }

        /// <summary>
        /// Sets the registry key that stops deletion of reports folder <br/>
        /// Base path: the Security Center key under HKLM (SECURITY_CENTER_REGISTRY_KEY) <br/>
        /// Key: Compact <br/>
        /// Value: 1 <br/>
        /// </summary>
        /// <returns>True if the command was successful.</returns>
        public bool SetScCompactRegistryKey()
        {
            // Opened writable in the 64-bit view. A missing key is not created; in that case the
            // method returns false.
            using (var hklm = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64))
            using (var subKey = hklm.OpenSubKey(SECURITY_CENTER_REGISTRY_KEY, true))
            {
                bool successResult = false;
                if (subKey != null)
                {
                    var actualValue = subKey.GetValue(SECURITY_CENTER_COMPACT_KEY_NAME);
                    // Writes only when the current value isn't already "1", then reads it back so
                    // the result reflects what the registry now holds. A DWORD 1 also passes,
                    // because the comparison goes through ToString.
                    if (!IsStringValueAsExpected(actualValue, "1"))
                    {
                        subKey.SetValue(SECURITY_CENTER_COMPACT_KEY_NAME, "1", RegistryValueKind.String);
                        actualValue = subKey.GetValue(SECURITY_CENTER_COMPACT_KEY_NAME);
                    }

                    successResult = IsStringValueAsExpected(actualValue, "1");
                }

                return successResult;
            }
        }

        private bool IsStringValueAsExpected(object keyValue, string expectedValue)
        {
            // Null-safe text comparison that ignores case under the current culture.
            return keyValue != null && keyValue.ToString().Equals(expectedValue, StringComparison.CurrentCultureIgnoreCase);
        }

        private bool DoesValueExist(string path, string value)
        {
            // Checks the 32-bit view first and returns early on a hit; the 64-bit view is opened
            // only otherwise.
            using (var hklm32 = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32))
            using (var subKeyx32 = hklm32.OpenSubKey(path))
            {
                if (ContainsValue(subKeyx32, value))
                {
                    return true;
                }
            }

            using (var hklm64 = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64))
            using (var subKeyx64 = hklm64.OpenSubKey(path))
            {
                return ContainsValue(subKeyx64, value);
            }
        }

        private bool ContainsValue(RegistryKey key, string value)
        {
            // A missing key counts as no match rather than an error.
            if (key == null)
            {
                return false;
            }

            var valueNames = key.GetValueNames();
            // Value names are matched case-insensitively.
            if (valueNames.Contains(value, StringComparer.CurrentCultureIgnoreCase))
            {
                return true;
            }

            return false;
        }

        private bool DoesSubkeyExist(string path, string subkey)
        {
            // Same two-view probe as DoesValueExist, applied to subkey names.
            using (var hklm32 = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32))
            using (var subKeyx32 = hklm32.OpenSubKey(path))
            {
                if (ContainsSubkey(subKeyx32, subkey))
                {
                    return true;
                }
            }

            using (var hklm64 = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64))
            using (var subKeyx64 = hklm64.OpenSubKey(path))
            {
                return ContainsSubkey(subKeyx64, subkey);
            }
        }

        private bool ContainsSubkey(RegistryKey key, string subkey)
        {
            if (key == null)
            {
                return false;
            }

            var subkeyNames = key.GetSubKeyNames();
            if (subkeyNames.Contains(subkey, StringComparer.CurrentCultureIgnoreCase))
            {
                return true;
            }

            return false;
        }

        public string GetProductNumber()
        {
            // Reads SystemSKU under the BIOS description in the 64-bit view. The value is trimmed,
            // and a missing key or value gives an empty string.
            var biosLocation = @"HARDWARE\DESCRIPTION\System\BIOS";
            var svProductKey = "SystemSKU";

            using (var hklm64 = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64))
            using (var biosKey = hklm64.OpenSubKey(biosLocation))
            {
                if (biosKey != null)
                {
                    var intermediaryValue = biosKey.GetValue(svProductKey);
                    return intermediaryValue != null ? intermediaryValue.ToString().Trim() : string.Empty;
                }
            }

            return string.Empty;
        }

        public OperatingSystemBuildInfo GetOperatingSystemBuildInfo()
        {
            // The Default view follows the process bitness, unlike the explicit 64-bit reads
            // elsewhere. Each missing value becomes an empty string; null is returned only when
            // the key itself is missing.
            using (var hklmDefault = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Default))
            using (var osVersionKey = hklmDefault.OpenSubKey(OS_VERSION_REGISTRY_KEY))
            {
                if (osVersionKey != null)
                {
                    var objBuildNumber = osVersionKey.GetValue(OS_BUILD_VERSION_KEY_NAME);
                    var objUpdateBuildRevision = osVersionKey.GetValue(OS_UPDATE_BUILD_REVISION_KEY_NAME);
                    var objReleaseId = osVersionKey.GetValue(OS_RELEASE_ID_KEY_NAME);
                    var objEditionId = osVersionKey.GetValue(OS_EDITION_ID_KEY_NAME);
                    var objInstallationType = osVersionKey.GetValue(OS_INSTALLATION_TYPE_KEY_NAME);

                    var buildNumber = objBuildNumber?.ToString().Trim() ?? string.Empty;
                    var updateBuildRevision = objUpdateBuildRevision?.ToString().Trim() ?? string.Empty;
                    var releaseId = objReleaseId?.ToString().Trim() ?? string.Empty;
                    var editionId = objEditionId?.ToString().Trim() ?? string.Empty;
                    var installationType = objInstallationType?.ToString().Trim() ?? string.Empty;

                    return new OperatingSystemBuildInfo(buildNumber, updateBuildRevision, releaseId, editionId, installationType);
                }
            }

            return null;
        }

        /// <summary>
        /// Source: https://stackoverflow.com/questions/1405855/how-to-get-windows-edition-via-cs
        /// </summary>
        public string GetOperatingSystem()
        {
            using (var hklmDefault = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Default))
            using (var osVersionKey = hklmDefault.OpenSubKey(OS_VERSION_REGISTRY_KEY))
            {
                if (osVersionKey != null)
                {
                    string productName = (string)osVersionKey.GetValue(OS_PRODUCT_NAME_KEY_NAME);
                    // Adds "Microsoft " unless the name already starts with it, so "Windows 10
                    // Pro" becomes "Microsoft Windows 10 Pro". An empty name or a missing key
                    // gives "Unknown".
                    if (productName != "")
                    {
                        return (productName.StartsWith("Microsoft") ? "" : "Microsoft ") + productName;
                    }
                }
            }

            return "Unknown";
        }

        public List<string> GetAllUsersAppDataFolder()
        {
            // Lists the hives currently loaded under HKEY_USERS. Subkeys such as the _Classes ones
            // lack this path and yield null, so they drop out.
            var allUsersSid = Registry.Users.GetSubKeyNames();

            var list = new List<string>();
            foreach (var userSid in allUsersSid)
            {
                // Registry.GetValue returns null both for a missing key and, through the default
                // given here, for a missing value. The as string also drops values that aren't
                // strings.
                var path = Registry.GetValue(REGISTRY_KEY_FOLDERS.Replace("<SID>", userSid), APP_DATA_REGISTRY_VALUE, null) as string;
                if (path != null)
                {
                    list.Add(path);
                }
            }

            return list;
        }

        /// <summary>
        /// Gets the subkey value from all uninstall Microsoft Windows registry key by key value regex. Searches in Microsoft 32 bits by default, then 64 bits.
        /// </summary>
        /// <param name="displayNameRegex">Key value regular expression. Example: "Security Center(|$)"</param>
        /// <returns>Key values.</returns>
        protected List<string> GetUninstallRegistryValue(string displayNameRegex, string subkeyDesiredValue)
        {
            // A null regex returns an empty list rather than reaching Regex.
            var listOfSubkeyDesiredValue = new List<string>();
            if (displayNameRegex == null)
            {
                return listOfSubkeyDesiredValue;
            }

            // Reads the 64-bit view only when the 32-bit view produced nothing. Results therefore
            // never mix views, and a product registered in both is reported from the 32-bit view
            // alone.
            listOfSubkeyDesiredValue = GetUninstallRegistryValue(RegistryView.Registry32, displayNameRegex, subkeyDesiredValue);
            if (!listOfSubkeyDesiredValue.Any())
            {
                listOfSubkeyDesiredValue = GetUninstallRegistryValue(RegistryView.Registry64, displayNameRegex, subkeyDesiredValue);
            }

            return listOfSubkeyDesiredValue;
        }

        protected List<string> GetUninstallRegistryValue(RegistryView registryView, string displayNameRegex, string subkeyDesiredValue)
        {
            var listOfSubkeyDesiredValue = new List<string>();
            using (var hklm32 = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, registryView))
            using (var subKeyx32 = hklm32.OpenSubKey(SOFTWARE_UNINSTALL_ROOT_REGISTER_KEY))
            {
                // A missing Uninstall key gives an empty list.
                if (subKeyx32 == null)
                {
                    return listOfSubkeyDesiredValue;
                }

                var subkeyNames = subKeyx32.GetSubKeyNames();

                // An entry is kept only if its DisplayName matches the regex and the desired value
                // exists. Order follows GetSubKeyNames. The regex uses default options, so it is
                // case-sensitive and matches anywhere in the name unless the pattern anchors
                // itself.
                foreach (var subkeyName in subkeyNames)
                using (var serviceUninstallSubKey = subKeyx32.OpenSubKey(subkeyName))
                {
                    if (serviceUninstallSubKey != null && serviceUninstallSubKey.GetValue(DISPLAY_NAME_KEY) != null
                        && Regex.IsMatch(serviceUninstallSubKey.GetValue(DISPLAY_NAME_KEY).ToString(), displayNameRegex)
                        && serviceUninstallSubKey.GetValue(subkeyDesiredValue) != null)
                    {
                        listOfSubkeyDesiredValue.Add(serviceUninstallSubKey.GetValue(subkeyDesiredValue).ToString());
                    }
                }
            }

            return listOfSubkeyDesiredValue;
        }

        public Version GetValidatedVersion(Version version)
        {
            return version == null ? null : new Version(version.Major == -1 ? 0 : version.Major, version.Minor == -1 ? 0 : version.Minor, version.Build == -1 ? 0 : version.Build, version.Revision == -1 ? 0 : version.Revision);
        }

        /// <summary>
        /// Gets the product version by the display key name prefix. If no "displayNameRegex" corresponds to the params, it will return null.
        /// </summary>
        /// <param name="displayNameRegex">Key value Prefix. Example: "Security Center(|$)"</param>
        /// <returns>Key version.</returns>
        private Version InternalGetProductVersionByProductNameRegex(string displayNameRegex)
        {
            // Takes the first DisplayVersion from the entries matching the regex. No match gives
            // an empty string, which fails TryParse, so null is returned.
            string productVersion = GetUninstallRegistryValue(displayNameRegex, DISPLAY_VERSION_KEY).FirstOrDefault() ?? string.Empty;
            if (Version.TryParse(productVersion, out var tmpVersion))
            {
                return GetValidatedVersion(tmpVersion);
            }

            return null;
        }
    }
}
