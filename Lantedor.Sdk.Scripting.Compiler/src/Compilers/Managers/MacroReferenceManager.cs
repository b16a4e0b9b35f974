/*
 * Builds the list of assembly files that macro compilations reference. A lazily created singleton
 * finds an SDK folder once, when it is constructed. It tries, in turn, the AppDomain base
 * directory, the process binaries path, the GSC_SDK variable and the newest install recorded in
 * the registry. GetAllMacroReferences merges the caller's paths with a fixed baseline and passes
 * each one through FormatFileName. That method expands a leading "~" to the SDK folder, or probes
 * the runtime core directory and then the SDK folder for the name. Any path that still does not
 * exist on disk is logged and dropped.
 */
namespace Lantedor.Sdk.Scripting.Compiler.Compilers.Managers
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using Lantedor.Diagnostics.Logging;
    using Lantedor.Sdk.Scripting.Interfaces;
    using Lantedor.Utils;
    using Microsoft.Win32;

    internal class MacroReferenceManager
    {
        /// <summary>
        /// Marker for paths relative to the SDK folder; FormatFileName swaps it for
        /// SdkFolderLocation.
        /// </summary>
        private const string ExecutableFolder = "~";
        /// <summary>
        /// Read under HKEY_LOCAL_MACHINE; the Wow6432Node variant below is tried only when this key
        /// yields no usable version subkey.
        /// </summary>
        private const string InstallationRegistryKey = @"SOFTWARE\Lantedor\Security Center\";
        private const string InstallationRegistryKeyX32Bit = @"SOFTWARE\Wow6432Node\Lantedor\Security Center\";
        private const string PathSeparatorLinux = "/";
        private const string PathSeparatorWindows = @"\";
        /// <summary>
        /// Fallback value name, read only when "Installation Path" is missing, blank or names a
        /// folder that does not exist.
        /// </summary>
        private const string ScInstallPathName = "InstallDir";
        private const string SdkDll = "Lantedor.Sdk.dll";
        /// <summary>
        /// Expected to hold a folder path; it is joined to the SDK file name with a backslash, not
        /// Path.Combine.
        /// </summary>
        private const string SdkEnvironmentalVariable = "GSC_SDK";
        private const string SdkInstallPathName = "Installation Path";
        private static readonly ILogger Logger = GlobalLogManager.GetClassLogger(typeof(MacroReferenceManager));
        private static readonly object SyncRoot = new object();
        private static MacroReferenceManager s_instance;
        /// <summary>
        /// Baseline added to every reference set: locations of loaded framework assemblies,
        /// mscorlib and System.Runtime from the runtime directory, and three "~"-relative SDK
        /// files. The set uses the default case-sensitive comparer, but GetAllMacroReferences
        /// re-merges it case-insensitively.
        /// </summary>
        private readonly HashSet<string> m_requiredReferencedAssemblies = new HashSet<string>
        {
            typeof(object).GetTypeInfo().Assembly.Location, // mscorlib
            typeof(Uri).Assembly.Location, // System
            typeof(System.Linq.Enumerable).Assembly.Location, // System.Core
            typeof(System.Windows.Point).Assembly.Location, // WindowsBase
            typeof(System.Runtime.Serialization.DataContractAttribute).Assembly.Location, // System.Runtime.Serialization
            typeof(System.Drawing.Bitmap).Assembly.Location, // System.Drawing
            typeof(System.Xml.XmlDocument).Assembly.Location, // System.Xml
            typeof(System.Data.DataColumn).Assembly.Location, // System.Data
            typeof(System.Windows.Media.Color).Assembly.Location, // PresentationCore
            typeof(System.Windows.Thickness).Assembly.Location, // PresentationFramework
            typeof(System.Xml.Linq.XDocument).Assembly.Location, // System.Xml.Linq
            typeof(System.Net.HttpWebRequest).Assembly.Location, // System.Net
            typeof(System.Net.Http.HttpClient).Assembly.Location, // System.Net.Http
            Path.Combine(GetCoreDirectory(), "mscorlib.dll"),
            Path.Combine(GetCoreDirectory(), "System.Runtime.dll"),
            $"{ExecutableFolder}\\{SdkDll}",
            $@"{ExecutableFolder}\Lantedor.Sdk.Scripting.Interfaces.dll", // Lantedor.Sdk.Scripting.Interfaces.dll
            $@"{ExecutableFolder}\Newtonsoft.Json.dll", // Newtonsoft.Json.dll
        };

        public MacroReferenceManager()
        {
            // The trailing backslash lets "~\Lantedor.Sdk.dll" become, for example,
            // "C:\Sdk\Lantedor.Sdk.dll" when FormatFileName replaces "~\" with "C:\Sdk\". This
            // throws when no SDK folder is found.
            SdkFolderLocation = FindSdkFolderLocation() + "\\";
        }

        public static MacroReferenceManager Instance
        {
            get
            {
                // The lock makes concurrent first calls build a single instance; if the
                // constructor throws, s_instance stays null and the next access repeats the
                // search.
                lock (SyncRoot)
                {
                    return s_instance ?? (s_instance = new MacroReferenceManager());
                }
            }
        }

        /// <summary>
        /// Always ends in a backslash, even on Linux, where FormatFileName converts separators
        /// afterwards.
        /// </summary>
        public string SdkFolderLocation { get; }

        /// <summary>
        /// Returns full paths only for files that exist; unresolved names are logged as warnings
        /// and omitted, so a caller's misspelt reference silently disappears from the set.
        /// </summary>
        public HashSet<string> GetAllMacroReferences(IReadOnlyCollection<string> referenceAssemblies)
        {
            // Merging case-insensitively means "System.dll" and "system.dll" from the caller count
            // as one entry.
            HashSet<string> allReferences = referenceAssemblies.ToHashSet(StringComparer.OrdinalIgnoreCase);

            m_requiredReferencedAssemblies.ForEach(x => allReferences.Add(x));

            HashSet<string> references = new HashSet<string>();

            allReferences.ForEach(x =>
            {
                string formattedFileName = FormatFileName(x);

                // FormatFileName hands back the input unchanged when it cannot resolve it, so this
                // existence test is the actual filter.
                if (File.Exists(formattedFileName))
                {
                    references.Add(formattedFileName);
                }
                else
                {
                    Logger.Warning?.Trace($"Not adding assembly reference to '{formattedFileName}' because it was not found.");
                }
            });

            return references;
        }

        /// <summary>
        /// The folder holding the assembly that defines System.Object, used as the framework probe
        /// location for bare file names.
        /// </summary>
        private static string GetCoreDirectory()
        {
            return Path.GetDirectoryName(typeof(object).GetTypeInfo().Assembly.Location);
        }

        /// <summary>
        /// Search order: the AppDomain base directory, then the process binaries path, then the
        /// GSC_SDK variable, then the newest registry install. The first folder that contains
        /// Lantedor.Sdk.dll wins, and the method throws if none does.
        /// </summary>
        private string FindSdkFolderLocation()
        {
            var executableDirectory = new FileInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, SdkDll));

            if (executableDirectory.Exists)
            {
                Logger.Info?.Trace("Sdk Folder Resolver found the Sdk location was : " + executableDirectory.DirectoryName);
                return executableDirectory.DirectoryName;
            }

            // Second candidate, consulted only when the base directory lacks the SDK dll.
            var processBinariesDirectory = new FileInfo(Path.Combine(Utilities.GetCurrentProcessBinariesPath(), SdkDll));

            if (processBinariesDirectory.Exists)
            {
                Logger.Info?.Trace($@"Sdk Folder Resolver (#1) found the Sdk location was : " + processBinariesDirectory.DirectoryName);
                return processBinariesDirectory.DirectoryName;
            }

            string sdkShortcutPath = Environment.GetEnvironmentVariable(SdkEnvironmentalVariable);

            // A null variable skips this step; an empty one is joined to give "\Lantedor.Sdk.dll".
            if (sdkShortcutPath != null && File.Exists(sdkShortcutPath + "\\" + SdkDll))
            {
                Logger.Info?.Trace("Sdk Folder Resolver (#2) found the Sdk location was : " + sdkShortcutPath);
                return sdkShortcutPath;
            }

            // Returns string.Empty, not null, when nothing is found, so the null check passes and
            // the existence test still runs.
            string sdkPathFromRegistry = GetLatestSdkLocationFromRegistry();

            if (sdkPathFromRegistry != null && File.Exists(sdkPathFromRegistry + "\\" + SdkDll))
            {
                Logger.Info?.Trace("Sdk Folder Resolver (#3) found the Sdk location was : " + sdkPathFromRegistry);
                return sdkPathFromRegistry;
            }

            throw new Exception("Could not locate Security Center installation folder. " +
                                "Are you sure Security Center is installed?");
        }

        private string FormatFileName(string fileName)
        {
            // The FileInfo constructor throws on malformed paths; such names fall through to the
            // prefix and probe logic below.
            try
            {
                var fileInfo = new FileInfo(fileName);

                if (fileInfo.Exists)
                {
                    Logger.Info?.Trace($@"Filename : {fileName} was found at {fileInfo.FullName}");
                    return fileInfo.FullName;
                }
            }
            catch
            {
                // Ignore.
            }

            string executablePath = null;

            // Example: "~\Newtonsoft.Json.dll" becomes SdkFolderLocation followed by
            // "Newtonsoft.Json.dll", with no doubled separator because only "~\" is replaced.
            if (fileName.StartsWith($"{ExecutableFolder}{PathSeparatorWindows}"))
            {
                executablePath = fileName.Replace($"{ExecutableFolder}{PathSeparatorWindows}", SdkFolderLocation);
            }
            else if (fileName.StartsWith($"{ExecutableFolder}"))
            {
                executablePath = fileName.Replace($"{ExecutableFolder}", SdkFolderLocation);
            }
            else
            {
                // Only bare file names are probed in the runtime core directory; names containing
                // either separator skip straight to the SDK folder probe.
                if (!fileName.Contains(PathSeparatorLinux) && !fileName.Contains(PathSeparatorWindows))
                {
                    try
                    {
                        var executableDirectory = new FileInfo(Path.Combine(GetCoreDirectory(), fileName));

                        if (executableDirectory.Exists)
                        {
                            executablePath = executableDirectory.FullName;
                        }
                    }
                    catch
                    {
                        // Ignore.
                    }
                }

                if (executablePath == null)
                {
                    try
                    {
                        // The SDK folder's backslashes are converted to the platform separator
                        // first, so on Linux "/opt/sdk\" becomes "/opt/sdk/" before combining.
                        var executableDirectory = new FileInfo(Path.Combine(SdkFolderLocation.Replace(PathSeparatorWindows, Path.DirectorySeparatorChar.ToString()), fileName));

                        if (executableDirectory.Exists)
                        {
                            executablePath = executableDirectory.FullName;
                        }
                    }
                    catch
                    {
                        // Ignore.
                    }
                }
            }

            // Only a resolved path is converted; when nothing was resolved, the original input is
            // returned with its separators untouched.
            if (LantedorAssemblyVersioning.OperatingSystemType == OperatingSystemFamily.Linux)
            {
                executablePath = executablePath?.Replace(PathSeparatorWindows, PathSeparatorLinux);
            }

            Logger.Info?.Trace($@"Filename : {fileName} was found at {executablePath ?? fileName}");
            return executablePath ?? fileName;
        }

        /// <summary>
        /// Under each key it keeps subkeys whose names parse as System.Version, preferring
        /// "Installation Path" over "InstallDir", and picks the highest version. Example: subkeys
        /// "5.8", "5.10" and "Common" give 5.10, because Version compares numerically and "Common"
        /// fails to parse. The first key with any match wins; string.Empty means none did.
        /// </summary>
        private string GetLatestSdkLocationFromRegistry()
        {
            string location = string.Empty;

            List<string> possibleKeys = new List<string>
                                        {
                                            InstallationRegistryKey,
                                            InstallationRegistryKeyX32Bit
                                        };

            foreach (var possibleKey in possibleKeys)
            {
                // OpenSubKey returns null for a missing key; the null-conditional below turns that
                // into a null result and the loop moves on.
                using (var registryKey = Registry.LocalMachine.OpenSubKey(possibleKey))
                {
                    var installationInformation = registryKey?.GetSubKeyNames()?.Select(s =>
                    {
                        if (!Version.TryParse(s, out var version))
                        {
                            return null;
                        }

                        using (var currentVersionRegistryKey = registryKey.OpenSubKey(s))
                        {
                            if (currentVersionRegistryKey == null)
                            {
                                return null;
                            }

                            var installationPath = currentVersionRegistryKey.GetValue(SdkInstallPathName)?.ToString();

                            // Both the value and the folder on disk must exist before a version
                            // counts.
                            if (!string.IsNullOrWhiteSpace(installationPath) && Directory.Exists(installationPath))
                            {
                                return new { Version = version, InstallationPath = installationPath };
                            }

                            installationPath = currentVersionRegistryKey.GetValue(ScInstallPathName)?.ToString();

                            if (string.IsNullOrWhiteSpace(installationPath) || !Directory.Exists(installationPath))
                            {
                                return null;
                            }

                            return new { Version = version, InstallationPath = installationPath };
                        }
                    }).Where(v => v != null).OrderByDescending(v => v.Version).FirstOrDefault();

                    // Stops at the first key with a result, so a 64-bit registration hides any
                    // 32-bit one even if the latter is newer.
                    if (installationInformation != null)
                    {
                        location = installationInformation.InstallationPath;
                        break;
                    }
                }
            }

            return location;
        }
    }
}
