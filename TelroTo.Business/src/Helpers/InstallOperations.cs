/*
 * Gives installers machine facts: whether the OS is 64-bit and the root of the system drive. It
 * also lists uninstall registry entries whose display name starts with a fixed prefix, keeping
 * each entry's name, version and uninstall command. MsiExec runs msiexec through a new
 * InstallHelper and logs the event log traces captured during that run.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Diagnostics.CodeAnalysis;
using TelroTo.Common.Logging;
using Microsoft.Win32;

namespace TelroTo.Business.Helpers
{
    public class InstallOperations : IInstallOperations
    {
        private const string WINDOWS_LOCATION_VAR = "SystemDrive";
        private readonly ILoggerHelper m_logger;
        private readonly ILogHelperFactory _logHelperFactory;
        
        [ExcludeFromCodeCoverage]        
        public bool Is64Bit
        {
            get { return Environment.Is64BitOperatingSystem; }
        }
        
        [ExcludeFromCodeCoverage]
        public string SystemDrive
        {
            // Appends a backslash to the SystemDrive variable, so C: becomes C:\. An unset
            // variable yields only a backslash.
            get { return $"{Environment.GetEnvironmentVariable(WINDOWS_LOCATION_VAR)}\\"; }
        }

        public InstallOperations(ILogHelperFactory logHelperFactory)
        {
            _logHelperFactory = logHelperFactory;
            m_logger = _logHelperFactory.CreateLoggerHelper(nameof(InstallOperations));
        }
        
        [ExcludeFromCodeCoverage]        
        public List<RegisteredApp> GetRegisteredAppInfo()
        {
            // On a 64-bit OS this reads the Wow6432Node uninstall list, where 32-bit installers
            // register; otherwise it reads the normal list.
            string registryKeyString = $"Software\\{(Is64Bit ? @"Wow6432Node\" : string.Empty)}Microsoft\\Windows\\CurrentVersion\\Uninstall";
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(registryKeyString, false))
            {
                // A missing key gives an empty list instead of an error.
                if(key == null) return new List<RegisteredApp>();

                List<RegisteredApp> registeredAppList = new List<RegisteredApp>();

                foreach (string subKeyName in key.GetSubKeyNames())
                {
                    // key.Name is the full HKEY_LOCAL_MACHINE path that Registry.GetValue
                    // requires. A missing value comes back as the null default, and that subkey is
                    // then skipped.
                    var displayName = (string)Registry.GetValue(Path.Combine(key.Name, subKeyName), "Displayname", null);
                    if (displayName != null && displayName.StartsWith("Lantedor"))             
                    {
                        string displayVersion = (string)Registry.GetValue(Path.Combine(key.Name, subKeyName), "DisplayVersion", null);
                        string uninstallString = (string)Registry.GetValue(Path.Combine(key.Name, subKeyName), "UninstallString", null);

                        registeredAppList.Add(new RegisteredApp(displayName, uninstallString, displayVersion));
                    }
                }

                return registeredAppList;
            }
        }

        [ExcludeFromCodeCoverage]
        public int MsiExec(string args, bool install)
        {           
            //Default timeout 30 minutes
            int timeout = 30 * 1000 * 60;
                        
            // A new InstallHelper starts with an empty trace buffer, so only this run's event log
            // messages are logged.
            var helper = new InstallHelper(_logHelperFactory);
            var result = helper.UseMsiInstaller(args, timeout);

            var installerTraces = helper.GetInstallerTraces();
            if (!string.IsNullOrEmpty(installerTraces))
            {
                m_logger.TraceInformation(installerTraces);
            }

            return result;
        }
    }
}
