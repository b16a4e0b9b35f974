/*
 * Loads the SDK's assemblies from the install folder chosen by a version key. InitializeSdk looks
 * the key up in a fixed table, registers an AssemblyResolve handler that serves any assembly whose
 * name starts with "Lantedor" from that folder, then preloads a set list of core DLLs. The runtime
 * raises AssemblyResolve only when normal probing fails, so the handler applies only to assemblies
 * not already found elsewhere. A successful call sets the loaded version and blocks all later
 * calls; GetAvailableSdkVersions and GetSdkPath read the same table.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace APIBridge.Metro.Services
{
    /// <summary>
    /// Dynamically loads Lantedor SDK at runtime based on user's version selection.
    /// </summary>
    public static class SdkLoader
    {
        /// <summary>
        /// Keys are matched exactly, so "5.9.3" is its own entry and not a variant of "5.9". All
        /// paths are fixed under Program Files (x86).
        /// </summary>
        private static readonly Dictionary<string, string> SdkPaths = new Dictionary<string, string>
        {
            { "5.7", @"C:\Program Files (x86)\Lantedor Security Center 5.7 SDK" },
            { "5.8", @"C:\Program Files (x86)\Lantedor Security Center 5.8 SDK" },
            { "5.9", @"C:\Program Files (x86)\Lantedor Security Center 5.9 SDK" },
            { "5.10", @"C:\Program Files (x86)\Lantedor Security Center 5.10 SDK" },
            { "5.11", @"C:\Program Files (x86)\Lantedor Security Center 5.11 SDK" },
            { "5.9.3", @"C:\Program Files (x86)\Lantedor Security Center 5.9.3 SDK" },
            { "5.12", @"C:\Program Files (x86)\Lantedor Security Center 5.12 SDK" },
        };

        /// <summary>
        /// Both fields are set only after every step succeeds. An early return or an exception
        /// leaves them unset, so another call can still try.
        /// </summary>
        private static string _loadedSdkVersion = null;
        private static bool _isInitialized = false;

        public static string LoadedSdkVersion => _loadedSdkVersion;

        public static bool InitializeSdk(string version)
        {
            // Assemblies already loaded into the AppDomain cannot be swapped out, so a second
            // version is refused rather than mixed in.
            if (_isInitialized)
            {
                LoggingService.Instance.LogWarning($"SDK already initialized with version {_loadedSdkVersion}. Cannot change SDK version at runtime.");
                return false;
            }

            if (!SdkPaths.TryGetValue(version, out var sdkPath))
            {
                LoggingService.Instance.LogError($"Unknown SDK version: {version}");
                return false;
            }

            if (!Directory.Exists(sdkPath))
            {
                LoggingService.Instance.LogError($"SDK path not found: {sdkPath}");
                return false;
            }

            try
            {
                LoggingService.Instance.LogInfo($"Initializing Lantedor SDK {version} from {sdkPath}");

                // Set up assembly resolution to find SDK DLLs
                AppDomain.CurrentDomain.AssemblyResolve += (sender, args) =>
                {
                    // Parsing the full display name, such as "Lantedor.Sdk, Version=...,
                    // Culture=neutral", yields just "Lantedor.Sdk" for building the file name.
                    var asmName = new AssemblyName(args.Name).Name;
                    if (asmName.StartsWith("Lantedor"))
                    {
                        var dllPath = Path.Combine(sdkPath, $"{asmName}.dll");
                        if (File.Exists(dllPath))
                        {
                            LoggingService.Instance.LogDebug($"Loading {asmName} from {dllPath}");
                            return Assembly.LoadFrom(dllPath);
                        }
                    }
                    // Returning null lets any other resolve handler try, or lets the load fail as
                    // usual.
                    return null;
                };

                // Pre-load core SDK assemblies
                var loadOrder = new[] { "Lantedor.dll", "Lantedor.Sdk.dll", "Lantedor.Directory.Proxy.dll", "Lantedor.Sdk.Media.dll", "Lantedor.Sdk.Media.Extension.dll" };
                // Files missing from the folder are skipped, so a version without the media DLLs
                // still initializes.
                foreach (var dll in loadOrder)
                {
                    var dllPath = Path.Combine(sdkPath, dll);
                    if (File.Exists(dllPath))
                    {
                        Assembly.LoadFrom(dllPath);
                        LoggingService.Instance.LogDebug($"Pre-loaded {dll}");
                    }
                }

                _loadedSdkVersion = version;
                _isInitialized = true;
                LoggingService.Instance.LogSuccess($"Successfully initialized Lantedor SDK {version}");
                return true;
            }
            catch (Exception ex)
            {
                LoggingService.Instance.LogError($"Failed to initialize SDK {version}: {ex.Message}");
                return false;
            }
        }

        /// <summary>
        /// Checks the disk on each call with no caching, so a folder installed later shows up on
        /// the next call.
        /// </summary>
        public static List<string> GetAvailableSdkVersions()
        {
            var available = new List<string>();
            foreach (var kvp in SdkPaths)
            {
                if (Directory.Exists(kvp.Value))
                {
                    available.Add(kvp.Key);
                }
            }
            return available;
        }

        public static string GetSdkPath(string version)
        {
            // Returns the table path even when that folder does not exist on disk, and null only
            // for an unknown key.
            return SdkPaths.TryGetValue(version, out var path) ? path : null;
        }
    }
}
