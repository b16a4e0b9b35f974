namespace TelroTo.Modules.SystemReporting.Business.Models
{
    /// <summary>
    /// Codes are grouped by leading digit: 2 storage, 3 update service, 4 reporting, 5 firmware, 6
    /// credentials and license, 7 certificates, 8 proxy. Values are sent as numbers, so existing
    /// values must not change.
    /// </summary>
    public enum DiagnosticCode
    {
        /// <summary>
        /// Zero means no code, which is also the default value of the enum.
        /// </summary>
        None = 0,

        /// <summary>
        /// 200001 - Disk space
        /// </summary>
        DiskSpace = 200001,

        /// <summary>
        /// 300001 - When agent asks the updates
        /// </summary>
        UpdatesCheck = 300001,

        /// <summary>
        /// 300002 - When agent contacts USAGov.asmx
        /// </summary>
        UpdateServiceEndpoint = 300002,

        /// <summary>
        /// 300003 - When agent contacts the download center
        /// </summary>
        DownloadCenterEndpoint = 300003,

        /// <summary>
        /// 400001 - When agent submits data to GUS
        /// </summary>
        InventoryReport = 400001,

        /// <summary>
        /// 400002 - When agent submits data to GUS
        /// </summary>
        MachineReport = 400002,

        /// <summary>
        /// 400003 - When agent contacts GUS U API
        /// </summary>
        SystemReportEndpoint = 400003,

        /// <summary>
        /// 400004 - When login to GUS U API
        /// </summary>
        SystemReportAuthentication = 400004,

        /// <summary>
        /// 400005 - When submiting archiver stats to GUS U API
        /// </summary>
        ArchiverStatsReport = 400005,

        /// <summary>
        /// 500001 - When handling update of new firmware
        /// </summary>
        FirmwareRecommendations = 500001,

        /// <summary>
        /// 500002 - When contacting GUS I API for firmware details
        /// </summary>
        FirmwareRecommendationsEndpoint = 500002,

        /// <summary>
        /// 500003 - When trying to login into the GUS I API
        /// </summary>
        FirmwareRecommendationsAuthentication = 500003,

        /// <summary>
        /// 600001 - When updating the rest credential
        /// </summary>
        RestPassword = 600001,

        /// <summary>
        /// 600002 - When activating the license on the machine
        /// </summary>
        LicenseActivation = 600002,

        /// <summary>
        /// 600003 - When refreshing the license
        /// </summary>
        LicenseRefresh = 600003,

        /// <summary>
        /// 700001 - When the master GUS certificate is untrusted
        /// </summary>
        MasterGusCertificateUntrusted = 700001,

        /// <summary>
        /// 800001 - Proxy is configured and working.
        /// </summary>
        ProxyConfiguredAndWorking = 800001
    }
}
