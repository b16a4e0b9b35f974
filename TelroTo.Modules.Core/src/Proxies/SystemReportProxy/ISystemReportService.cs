using System.Collections.Generic;
using TelroTo.Modules.Core.Proxies.SystemReportProxy.Models;

namespace TelroTo.Modules.Core.Proxies.SystemReportProxy
{
    /// <summary>
    /// The online system report service. An unavailable service throws ServiceUnavailableException, any
    /// other refusal an HttpException with the status code, an unreachable one HttpRequestException.
    /// </summary>
    public interface ISystemReportService
    {
        string GetApiVersion();
        bool IsInventoryReportNeeded(string systemIdHash);
        bool IsMachineReportNeeded(string windowsSidHash, string machineNameHash);
        bool IsDiagnosticReportNeeded(string windowsSidHash, string machineNameHash);
        bool IsArchiverStatsReportNeeded(string systemIdHash);
        bool IsUpdateRecommendedFirmwareNeeded(string systemIdHash);
        bool SubmitInventoryReport(InventoryReport inventoryReport);
        bool SubmitMachineReport(MachineReport machineReport);
        bool SubmitDiagnosticReport(DiagnosticReport diagnosticReport);
        bool SubmitArchiverStatsReport(ArchiverStatsReport archiverStatsReport);
        RecommendedFirmwareReport GetRecommendedFirmwareReport(FirmwareReport firmwareReport);
        bool SubmitLogs(IEnumerable<GusLog> logs);
    }
}
