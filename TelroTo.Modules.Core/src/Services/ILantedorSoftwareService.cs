using System;
using System.Collections.Generic;
using TelroTo.Common;

namespace TelroTo.Modules.Core.Services
{
    /// <summary>
    /// The publisher's software installed on this machine.
    /// </summary>
    public interface ILantedorSoftwareService
    {
        /// <summary>The installed Security Center version, or null when it is not installed.</summary>
        Version GetSecurityCenterVersion();

        /// <summary>The installed products that the update service knows by type, with their versions.</summary>
        IDictionary<InstalledSoftwareType, Version> GetInstalledSoftwareVersions();

        /// <summary>The other installed products of the publisher, by name, with their versions.</summary>
        IDictionary<string, Version> GetAdditionalSoftwareVersions();

        /// <summary>The features installed with Security Center, as the installer lists them, or null.</summary>
        string SecurityCenterInstalledFeatures();
    }
}
