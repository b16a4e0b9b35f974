using System;
using System.Collections.Generic;

namespace TelroTo.Business.Helpers
{
    /// <summary>
    /// Not public, so it is visible only within this assembly.
    /// </summary>
    interface IInstallOperations
    {
        /// <summary>
        /// Returns the system drive on which the OS is installed.
        /// </summary>
        String SystemDrive { get; }

        /// <summary>
        /// Install or uninstall a msi given arguments.
        /// </summary>
        /// <param name="args">Command line arguments for msiexec.exe</param>
        /// <param name="install"><value>true</value> to install, <value>false</value> to uninstall</param>
        /// <returns></returns>
        Int32 MsiExec(String args, bool install);

        /// <summary>
        /// Gets a list of apps registered on the current version of windows.
        /// </summary>
        List<RegisteredApp> GetRegisteredAppInfo();
    }
}
