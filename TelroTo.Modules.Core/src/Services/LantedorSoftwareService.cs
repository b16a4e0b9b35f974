/*
 * Each query re-reads the publisher's packages from the registry object and sorts them with
 * TryGetSoftwareType. GetInstalledSoftwareVersions keeps the typed packages,
 * GetAdditionalSoftwareVersions keeps the rest, and SecurityCenterInstalledFeatures keeps the
 * SecurityCenter ones. Where one name appears more than once, Max keeps the higher version, so the
 * result does not depend on registry order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TelroTo.Common;
using TelroTo.Modules.Core.PackageInstaller;

namespace TelroTo.Modules.Core.Services
{
    /// <summary>
    /// Reads the installed software from the installer's registrations. A package is of a known type when
    /// its name, without the publisher's name and spaces, is the name of an InstalledSoftwareType
    /// ("Lantedor Security Center" is SecurityCenter); the others are additional software.
    /// </summary>
    public class LantedorSoftwareService : ILantedorSoftwareService
    {
        private readonly InstalledPackageRegistry _registry;

        public LantedorSoftwareService()
            : this(new InstalledPackageRegistry())
        {
        }

        public LantedorSoftwareService(InstalledPackageRegistry registry)
        {
            _registry = registry;
        }

        public Version GetSecurityCenterVersion()
        {
            // Null when no SecurityCenter package is registered.
            return GetInstalledSoftwareVersions().TryGetValue(InstalledSoftwareType.SecurityCenter, out var version) ? version : null;
        }

        public IDictionary<InstalledSoftwareType, Version> GetInstalledSoftwareVersions()
        {
            var versions = new Dictionary<InstalledSoftwareType, Version>();
            foreach (var package in _registry.GetPublisherPackages())
            {
                if (TryGetSoftwareType(package.DisplayName, out var type))
                {
                    // Two registrations of one product (a repair, a side install) report the newer version.
                    versions[type] = Max(versions.TryGetValue(type, out var known) ? known : null, package.DisplayVersion);
                }
            }
            return versions;
        }

        public IDictionary<string, Version> GetAdditionalSoftwareVersions()
        {
            var versions = new Dictionary<string, Version>(StringComparer.OrdinalIgnoreCase);
            foreach (var package in _registry.GetPublisherPackages().Where(p => !TryGetSoftwareType(p.DisplayName, out _)))
            {
                // Keys ignore case, so "Tool X" 1.2 and "tool x" 1.10 become one entry with
                // version 1.10, because Version compares its parts as numbers.
                versions[package.DisplayName] = Max(versions.TryGetValue(package.DisplayName, out var known) ? known : null, package.DisplayVersion);
            }
            return versions;
        }

        public string SecurityCenterInstalledFeatures()
        {
            // Ordered by version, newest first, so the features of the newest registration are
            // returned; null when there is none.
            return _registry.GetPublisherPackages()
                .Where(p => TryGetSoftwareType(p.DisplayName, out var type) && type == InstalledSoftwareType.SecurityCenter)
                .OrderByDescending(p => p.DisplayVersion)
                .Select(p => p.InstalledFeatures)
                .FirstOrDefault();
        }

        private static bool TryGetSoftwareType(string displayName, out InstalledSoftwareType type)
        {
            var name = displayName ?? string.Empty;
            // The publisher prefix is dropped only at the start, ignoring case; then every space
            // goes, so "<publisher> Security Center" becomes "SecurityCenter" before parsing.
            if (name.StartsWith(InstalledPackageRegistry.Publisher, StringComparison.OrdinalIgnoreCase))
            {
                name = name.Substring(InstalledPackageRegistry.Publisher.Length);
            }
            name = name.Replace(" ", string.Empty);
            // Enum.TryParse also accepts a number such as "2" as a value, so a name made only of
            // digits is refused.
            return Enum.TryParse(name, true, out type) && !name.All(char.IsDigit);
        }

        private static Version Max(Version a, Version b)
        {
            // Either side may be null; on a tie the first is kept.
            if (a == null) return b;
            if (b == null) return a;
            return a >= b ? a : b;
        }
    }
}
