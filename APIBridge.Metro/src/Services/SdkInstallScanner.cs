using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace APIBridge.Metro.Services
{
    /// <summary>One installed GSC SDK, found on disk. Independent of which one is loaded.</summary>
    public class InstalledSdk
    {
        public string MajorMinor { get; set; } = "";     // "5.11" — derived from folder name or assembly version
        public string AssemblyVersion { get; set; } = ""; // "5.11.1.0"
        public string FileVersion { get; set; } = "";    // "5.11.1.0" (wider format from FileVersionInfo)
        public string InstallFolder { get; set; } = "";  // full path to the SDK install root
        public string DllPath { get; set; } = "";        // full path to Lantedor.Sdk.dll
        public DateTime DllLastWrite { get; set; }       // Lantedor.Sdk.dll's file build time
        public bool IsLoadedByApp { get; set; }          // true if this is the one APIBridge is using
    }

    /// <summary>
    /// Scans both Program Files and Program Files (x86) for installed GSC SDK folders.
    /// </summary>
    public static class SdkInstallScanner
    {
        /// <summary>
        /// The scan result is kept for the process; pass forceRescan to read the disk again.
        /// </summary>
        private static List<InstalledSdk> _cached = null;

        /// <summary>Folder versions to scan. Extend when GSC ships 5.13+.</summary>
        private static readonly string[] KnownVersionFolders = new[]
        {
            "Lantedor Security Center 5.9 SDK",
            "Lantedor Security Center 5.9.3 SDK",
            "Lantedor Security Center 5.10 SDK",
            "Lantedor Security Center 5.11 SDK",
            "Lantedor Security Center 5.11.3 SDK",
            "Lantedor Security Center 5.12 SDK",
        };

        /// <summary>Enumerate all installed SDK folders.</summary>
        public static List<InstalledSdk> Scan(bool forceRescan = false)
        {
            if (_cached != null && !forceRescan) return _cached;

            // GetLoaded() reads typeof(Engine).Assembly.Location — the actually loaded DLL.
            string loadedDllPath = "";
            // An empty path means no entry below is marked as loaded.
            try { loadedDllPath = SdkInfoService.GetLoaded().DllPath ?? ""; } catch { }

            var roots = new List<string>();
            // On a 32-bit process both calls can return the same folder, which would list each SDK
            // twice.
            try { roots.Add(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86)); } catch { }
            try { roots.Add(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles)); } catch { }

            var found = new List<InstalledSdk>();
            foreach (var root in roots.Distinct(StringComparer.OrdinalIgnoreCase))
            {
                if (string.IsNullOrEmpty(root) || !Directory.Exists(root)) continue;
                foreach (var folder in KnownVersionFolders)
                {
                    var installFolder = Path.Combine(root, folder);
                    var dllPath       = Path.Combine(installFolder, "Lantedor.Sdk.dll");
                    if (!File.Exists(dllPath)) continue;
                    string asmVer = "", fileVer = "";
                    var dllWrite = DateTime.MinValue;
                    try
                    {
                        var fvi = System.Diagnostics.FileVersionInfo.GetVersionInfo(dllPath);
                        fileVer = fvi.FileVersion ?? "";
                        // Built from the file version fields, so it can differ from the assembly's
                        // own version.
                        asmVer  = $"{fvi.FileMajorPart}.{fvi.FileMinorPart}.{fvi.FileBuildPart}.{fvi.FilePrivatePart}";
                        dllWrite = File.GetLastWriteTime(dllPath);
                    }
                    catch { }
                    string mm = DeriveMajorMinor(folder, asmVer);
                    found.Add(new InstalledSdk
                    {
                        MajorMinor     = mm,
                        AssemblyVersion = asmVer,
                        FileVersion    = fileVer,
                        InstallFolder  = installFolder,
                        DllPath        = dllPath,
                        DllLastWrite   = dllWrite,
                        IsLoadedByApp  = !string.IsNullOrEmpty(loadedDllPath)
                                        && string.Equals(loadedDllPath, dllPath, StringComparison.OrdinalIgnoreCase),
                    });
                }
            }

            _cached = found;
            return found;
        }

        /// <summary>Derive 'X.Y' from either the folder name or the DLL's assembly version.</summary>
        private static string DeriveMajorMinor(string folderName, string asmVer)
        {
            // "Lantedor Security Center 5.11 SDK" → "5.11"
            // "Lantedor Security Center 5.9.3 SDK" → "5.9"
            try
            {
                const string prefix = "Lantedor Security Center ";
                if (folderName.StartsWith(prefix))
                {
                    var rest = folderName.Substring(prefix.Length);
                    var sdkIdx = rest.IndexOf(" SDK", StringComparison.OrdinalIgnoreCase);
                    // "5.9.3 SDK" gives "5.9.3", and the split below turns that into "5.9".
                    var verSeg = sdkIdx > 0 ? rest.Substring(0, sdkIdx) : rest;
                    var parts = verSeg.Split('.');
                    if (parts.Length >= 2) return $"{parts[0]}.{parts[1]}";
                    return verSeg;
                }
            }
            catch { }
            var p = (asmVer ?? "").Split('.');
            return p.Length >= 2 ? $"{p[0]}.{p[1]}" : (asmVer ?? "");
        }

        public static bool AnyInstalled() => Scan().Count > 0;
    }
}
