namespace TelroTo.Common.Diagnostics
{
    public enum DiagnosticCode
    {
        None = 0,
        /// <summary>
        /// The leading digit groups codes by area, for example 3xxxxx for update checks and
        /// endpoints. Add new codes inside the right group.
        /// </summary>
        DiskSpace = 200001,
        UpdatesCheck = 300001,
        UpdateServiceEndpoint = 300002,
        DownloadCenterEndpoint = 300003,
        InventoryReport = 400001,
        MachineReport = 400002,
        SystemReportEndpoint = 400003,
        SystemReportAuthentication = 400004,
        FirmwareRecommendations = 500001,
        FirmwareRecommendationsEndpoint = 500002,
        FirmwareRecommendationsAuthentication = 500003,
        RestPassword = 600001,
        LicenseActivation = 600002,
        LicenseRefresh = 600003,
        MasterGusCertificateUntrusted = 700001,
        ProxyConfiguredAndWorking = 800001,
    }
}
