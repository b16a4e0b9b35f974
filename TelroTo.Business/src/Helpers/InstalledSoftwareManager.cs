/*
 * Reads product names and versions from the registry for Lantedor software, split by a fixed table
 * of regular expressions into updatable products and all other Lantedor entries. The updatable
 * path runs each pattern in the table through GetSoftwareVersions, which gives one version per
 * product type. The non-updatable path lists every name starting with Lantedor and drops those
 * that any pattern in the table matches. Both paths share one registry accessor, which is created
 * on first use unless a replacement is assigned first.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text.RegularExpressions;
using TelroTo.Business.Model.ProductModels;
using TelroTo.Common;
using TelroTo.Common.Helpers;

namespace TelroTo.Business.Helpers
{
    public class InstalledSoftwareManager : IInstalledSoftwareManager
    {
        private IRegistryManager m_registryManager;

        internal IRegistryManager RegistryManager
        {
            // Lazily creates the default registry accessor on first access; assigning the setter
            // beforehand makes every lookup in this class use the assigned instance instead.
            get => m_registryManager ?? (m_registryManager = new RegistryManager());
            set => m_registryManager = value;
        }

        public Dictionary<InstalledSoftwareType, Version> GetLantedorUpdatableSoftwareVersions()
        {
            var productRegexNames = GetUpdatableProductRegex();
            // Every type in the pattern table becomes a key in the result whether or not a
            // matching product is installed; registry exceptions are not caught on this path.
            return GetSoftwareVersions(productRegexNames);
        }

        public IEnumerable<InstalledProduct> GetLantedorNonUpdatableSoftwareVersions()
        {
            try
            {
                // Get Lantedor software
                var lantedorInstalledSoftware = GetLantedorInstalledSoftware();

                // Filter out updatable software
                return FilterAdditionalSoftware(lantedorInstalledSoftware, GetUpdatableProductRegex());
            }
            catch (Exception e)
            {

                Trace.TraceWarning($@"An error occurred while getting non updatable software versions{Environment.NewLine}Exception:{string.Format("{0}{1}", Environment.NewLine, e)}");
                // Any failure while listing or filtering yields an empty sequence instead of an
                // exception, so callers cannot tell a failure apart from having no extra Lantedor
                // software.
                return Enumerable.Empty<InstalledProduct>();
            }

        }

        /// <summary>
        /// Gets the version of the GUS software installed.
        /// </summary>
        /// <returns>Returns null if the software is not found.</returns>
        public Version GetInstalledGusVersion()
        {
            var softwareVersions = GetLantedorUpdatableSoftwareVersions();
            // Gus is a key of the pattern table and GetSoftwareVersions adds every key, so this
            // branch is taken whenever the lookup above returns; the value is whatever the version
            // lookup produced for it.
            if (softwareVersions.ContainsKey(InstalledSoftwareType.Gus))
            {
                return softwareVersions[InstalledSoftwareType.Gus];
            }

            return null;
        }

        internal Dictionary<InstalledSoftwareType, Version> GetSoftwareVersions(Dictionary<InstalledSoftwareType, string> installedSoftware)
        {
            var result = new Dictionary<InstalledSoftwareType, Version>();

            foreach (var software in installedSoftware)
            {
                // Find products
                var productNames = RegistryManager.GetProductNamesByProductNameRegex(software.Value);

                // Find installed version
                var version = RegistryManager.GetProductVersionByProductNames(productNames);

                // All names matched by one pattern are resolved to a single version in one call;
                // Add cannot collide because the keys come from a dictionary and so are distinct.
                result.Add(software.Key, version);
            }
            return result;
        }

        private List<InstalledProduct> FilterAdditionalSoftware(List<InstalledProduct> allAdditionalSoftware,
            Dictionary<InstalledSoftwareType, string> softwareRegexToExclude)
        {
            var filteredSoftware = new List<InstalledProduct>();

            foreach (var additionalSoftware in allAdditionalSoftware)
            {
                // Regex.IsMatch is case-sensitive here, and a product is kept only if no pattern
                // matches its name: "Lantedor Security Center 5.10 SDK" is dropped by the SDK
                // pattern, while "Lantedor Plugin X" stays.
                if (!softwareRegexToExclude.Values.Any(productRegex => Regex.IsMatch(additionalSoftware.Name, productRegex)))
                {
                    filteredSoftware.Add(additionalSoftware);
                }
            }

            return filteredSoftware;
        }

        private List<InstalledProduct> GetLantedorInstalledSoftware()
        {
            // Matches any display name starting with "Lantedor" after optional leading whitespace,
            // so this list is a superset of the updatable products.
            var productRegexName = @"^(\s)*Lantedor.*$";
            // Find products
            var productNames = RegistryManager.GetProductNamesByProductNameRegex(productRegexName);

            var entries = new List<InstalledProduct>();
            foreach (var productName in productNames)
            {
                // Find installed version
                var version = RegistryManager.GetProductVersionByProductName(productName);
                // Unlike the updatable path, each name gets its own version lookup, so several
                // products sharing the prefix produce separate entries.
                entries.Add(new InstalledProduct() { Name = productName, Version = version });
            }

            return entries;
        }

        /// <summary>
        /// Builds a new table on each call, so callers may change the returned dictionary freely.
        /// Each pattern allows leading whitespace and any non-space characters right after
        /// Lantedor. The versioned patterns need a major.minor number; for example, "Lantedor
        /// Security Center 5.10 LTS" matches the SecurityCenter entry. Unlike the others, the
        /// SysAvailabilityMonitorAgent pattern accepts no trailing whitespace.
        /// </summary>
        private static Dictionary<InstalledSoftwareType, string> GetUpdatableProductRegex()
        {
            // The SecurityCenter and SecurityCenterWithSdk patterns differ only by the trailing
            // SDK word, so "Lantedor Security Center 5.10 SDK" matches only the SDK entry and not
            // the plain one.
            return new Dictionary<InstalledSoftwareType, string>
            {
                [InstalledSoftwareType.AutoUpdate] = @"^(\s)*Lantedor\S*\sAuto\sUpdate(\s)*$",
                [InstalledSoftwareType.Gus] = @"^(\s)*Lantedor\S*\sUpdate\sService(\s)*$",
                [InstalledSoftwareType.SecurityCenter] = @"^(\s)*Lantedor\S*\sSecurity\sCenter\s\d+\.\d+(\s)*(\s+LTS)?(\s)*$",
                [InstalledSoftwareType.SecurityCenterMobile] = @"^(\s)*Lantedor\S*\sSecurity\sCenter\sMobile\sServer\s\d+\.\d+(\s)*$",
                [InstalledSoftwareType.SecurityCenterWithSdk] = @"^(\s)*Lantedor\S*\sSecurity\sCenter\s\d+\.\d+(\s)+(LTS\s+)?SDK(\s)*$",
                [InstalledSoftwareType.SysAvailabilityMonitorAgent] = @"^(\s)*Lantedor\S*\sSystem\sAvailability\sMonitor\sAgent$",
                [InstalledSoftwareType.Patroller] = @"^(\s)*Lantedor\S*\sAutoVu\sPatroller\s\d+\.\d+(\s)*$",
                [InstalledSoftwareType.StreamVaultControlPanel] = @"^(\s)*Lantedor\S*\s(Streamvault|SV|StreamVault)\sControl\sPanel(\s)*$",
            };
        }
    }
}
