using TelroTo.Business.Model.ProductModels;
using TelroTo.Common;
using System;
using System.Collections.Generic;

namespace TelroTo.Business.Helpers
{
    /// <summary>
    /// The installed software manager interface.
    /// </summary>
    public interface IInstalledSoftwareManager
    {
        /// <summary>
        /// Gets the updatable installed softwares with version (Updater Service, Communication Service, GApps and GSCs).
        /// </summary>
        /// <returns>A dictionary of updatable installed software and their version.</returns>
        Dictionary<InstalledSoftwareType, Version> GetLantedorUpdatableSoftwareVersions();
        
        /// <summary>
        /// Gets the non updatable installed products with version.
        /// </summary>
        /// <returns>A collection of non updatable installed products and their version.</returns>
        IEnumerable<InstalledProduct> GetLantedorNonUpdatableSoftwareVersions();

        /// <summary>
        /// Gets the GUS version.
        /// </summary>
        /// <returns>GUS version</returns>
        Version GetInstalledGusVersion();
    }
}
