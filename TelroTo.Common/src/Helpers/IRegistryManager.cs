/*
 * Looks up installed products by exact name, by several names or by a name regex and returns
 * install location, version, product names or features. Other members read machine facts: whether
 * a reboot is pending, the model and product number, the .NET Framework and SQL Server Express
 * versions, and OS build details.
 */
using System;
using System.Collections.Generic;
using TelroTo.Common.Models;

namespace TelroTo.Common.Helpers
{
    public interface IRegistryManager
    {
        string GetProductInstalledLocationByProductNameRegex(string productNameRegex);
        string GetProductInstalledLocationByProductName(string productName);

        Version GetProductVersionByProductNameRegex(string productNameRegex);
        Version GetProductVersionByProductNames(IEnumerable<string> productNames);
        Version GetProductVersionByProductName(string productName);
        
        string GetLatestProductNameByProductNameRegex(string productNameRegex);
        List<string> GetProductNamesByProductNameRegex(string productNameRegex);
        string GetProductName(string productNameRegex, Version version);

        bool RebootRequired();

        string GetSvModel();
        string GetProductNumber();
        /// <summary>
        /// Returns int?, so null is a possible result that callers must check before using the
        /// number.
        /// </summary>
        int? GetNetFrameworkVersion();
        Version GetSqlServerExpressVersion(string instanceName);
        
        bool SetScCompactRegistryKey();
        OperatingSystemBuildInfo GetOperatingSystemBuildInfo();

        /// <summary>
        /// Gets Version with format 2.11.61.606
        /// </summary>
        string GetOperatingSystem();
        
        List<string> GetAllUsersAppDataFolder();

        /// <summary>
        /// Features are looked up for a regex-matched product at one given version.
        /// </summary>
        List<string> GetProductFeatures(string productNameRegex, Version productVersion);

        Version GetProductVersionByInstallerLocation(string installerLocation);
    }
}
