/*
 * Reports the version, path and file time of the SDK assembly loaded in this process. GetLoaded
 * reads these from the assembly behind Engine, fills an SdkInfo and keeps it in a static field, so
 * every later call returns the same object. A failure while reading leaves fields blank rather
 * than throwing.
 */
using System;
using System.Diagnostics;
using System.IO;
using Microsoft.Win32;

namespace APIBridge.Metro.Services
{
    public class SdkInfo
    {
        public string AssemblyVersion { get; set; } = "";
        public string FileVersion { get; set; } = "";
        public DateTime FileBuildTime { get; set; }
        public string DllPath { get; set; } = "";
        public string BuildSymbol { get; set; } = "";
        public string MajorMinor { get; set; } = "";  // e.g. "5.11" derived from AssemblyVersion

        public string DisplayShort
        {
            get
            {
                if (!string.IsNullOrEmpty(MajorMinor) && MajorMinor != AssemblyVersion) return AssemblyVersion ?? "";
                return AssemblyVersion;
            }
        }
        /// <summary>
        /// A default FileBuildTime means the DLL file was never read, so the display is empty
        /// rather than 0001-01-01.
        /// </summary>
        public string DisplayBuildTime => FileBuildTime == default ? "" : FileBuildTime.ToString("yyyy-MM-dd HH:mm");
    }

    public static class SdkInfoService
    {
        private static SdkInfo _cached;

        /// <summary>
        /// Returns info for the SDK that was actually loaded by AssemblyResolve / LoadFrom.
        /// This is what APIBridge is using at runtime.
        /// </summary>
        public static SdkInfo GetLoaded()
        {
            // The first result is kept for the process lifetime, including one whose fields stayed
            // blank because reading failed.
            if (_cached != null) return _cached;

            var info = new SdkInfo();
            try
            {
                // Find the Lantedor.Sdk.dll currently loaded in the AppDomain
                var asm = typeof(Lantedor.Sdk.Engine).Assembly; // forces Lantedor.Sdk load
                // Version may be null, and the fallback to "" keeps the later Split from throwing.
                info.AssemblyVersion = asm.GetName().Version?.ToString() ?? "";
                info.DllPath         = asm.Location ?? "";
                if (!string.IsNullOrEmpty(info.DllPath) && File.Exists(info.DllPath))
                {
                    var ver = FileVersionInfo.GetVersionInfo(info.DllPath);
                    info.FileVersion = ver.FileVersion ?? "";
                    info.FileBuildTime = File.GetLastWriteTime(info.DllPath);
                }
            }
            catch { }
            info.BuildSymbol = "SDK_5_11";
            var parts = info.AssemblyVersion.Split('.');
            info.MajorMinor = parts.Length >= 2 ? $"{parts[0]}.{parts[1]}" : info.AssemblyVersion;
            _cached = info;
            return info;
        }
    }
}
