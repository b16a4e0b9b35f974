using System;
using System.Configuration;

namespace TelroTo.Modules.Core.Providers
{
    /// <summary>
    /// Reads the server addresses from the application settings of the service (appSettings keys
    /// TelroTo.Core.SecurityCenterAddress, .SystemReportServiceAddress, .GusWebServiceAddress,
    /// .DownloadCenterAddress, .RequestTimeoutSeconds); a missing key means the server on this machine.
    /// </summary>
    public class CoreSettingsProvider : ICoreSettingsProvider
    {
        public const string KeyPrefix = "TelroTo.Core.";

        public CoreSettingsProvider()
            : this(key => ConfigurationManager.AppSettings[KeyPrefix + key])
        {
        }

        public CoreSettingsProvider(Func<string, string> readSetting)
        {
            SecurityCenterAddress = ReadAddress(readSetting, "SecurityCenterAddress", "http://localhost:4590/");
            SystemReportServiceAddress = ReadAddress(readSetting, "SystemReportServiceAddress", "http://localhost:4591/");
            GusWebServiceAddress = ReadAddress(readSetting, "GusWebServiceAddress", "http://localhost:4591/");
            DownloadCenterAddress = ReadAddress(readSetting, "DownloadCenterAddress", "http://localhost:4591/");
            var timeout = readSetting("RequestTimeoutSeconds");
            RequestTimeout = TimeSpan.FromSeconds(int.TryParse(timeout, out var seconds) && seconds > 0 ? seconds : 100);
        }

        public Uri SecurityCenterAddress { get; }
        public Uri SystemReportServiceAddress { get; }
        public Uri GusWebServiceAddress { get; }
        public Uri DownloadCenterAddress { get; }
        public TimeSpan RequestTimeout { get; }

        private static Uri ReadAddress(Func<string, string> readSetting, string key, string defaultAddress)
        {
            var value = readSetting(key);
            var address = new Uri(string.IsNullOrWhiteSpace(value) ? defaultAddress : value, UriKind.Absolute);
            // Relative request paths are appended to the address, which therefore ends with a slash.
            return address.AbsoluteUri.EndsWith("/") ? address : new Uri(address.AbsoluteUri + "/");
        }
    }
}
