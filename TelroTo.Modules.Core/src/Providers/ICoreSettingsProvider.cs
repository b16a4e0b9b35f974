using System;

namespace TelroTo.Modules.Core.Providers
{
    /// <summary>
    /// Where the Core module's proxies find their servers.
    /// </summary>
    public interface ICoreSettingsProvider
    {
        /// <summary>The Security Center platform server (directory) of this system.</summary>
        Uri SecurityCenterAddress { get; }

        /// <summary>The online system report service.</summary>
        Uri SystemReportServiceAddress { get; }

        /// <summary>The online GUS web service (data collection uploads).</summary>
        Uri GusWebServiceAddress { get; }

        /// <summary>The online download center.</summary>
        Uri DownloadCenterAddress { get; }

        /// <summary>Time allowed to one request to any of these servers.</summary>
        TimeSpan RequestTimeout { get; }
    }
}
