/*
 * Privilege claim values, the API ones written as Api/ plus an area, and List, which holds all
 * eight constants.
 */
using System.Collections.Generic;

namespace TelroTo.Common.Authentication.Constants
{
    /// <summary>
    /// Constant values for claim privileges
    /// </summary>
    public static class Privileges
    {
        public const string Web = "Web";
        public const string Api = "Api";
        public const string ApiNotifications = "Api/Notifications";
        public const string ApiDiagnostics = "Api/Diagnostics";
        public const string ApiSlave = "Api/Slave";
        public const string ApiSecurityCenterInstaller = "Api/SecurityCenterInstaller";
        public const string ApiSecurityCenterCompact = "Api/SecurityCenterCompact";
        public const string ApiDebug = "Api/Debug";
        
        /// <summary>
        /// List is built from the constants when the class is first used; a new constant must be
        /// added here too or iterating List leaves it out, and the order here is the iteration
        /// order.
        /// </summary>
        public static IEnumerable<string> List = new List<string>{ Web, Api, ApiNotifications, ApiDiagnostics, ApiSlave, ApiSecurityCenterInstaller, ApiSecurityCenterCompact, ApiDebug };
    }
}
