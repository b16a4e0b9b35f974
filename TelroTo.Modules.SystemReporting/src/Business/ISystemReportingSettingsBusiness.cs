/*
 * Pairs a Load call with a Get accessor for each of four report settings types: machine,
 * inventory, diagnostic and archiver stats. This matches the Load-and-get shape of the settings
 * repositories.
 */
using TelroTo.Common.Diagnostics;
using TelroTo.Common.Logging;
using TelroTo.Modules.Core.Diagnostics;
using TelroTo.Modules.SystemReporting.Business.Models;
using TelroTo.Modules.SystemReporting.Repositories;

namespace TelroTo.Modules.SystemReporting.Business
{
    public interface ISystemReportingSettingsBusiness
    {
        void LoadMachineReportSettings();

        void LoadInventoryReportSettings();

        void LoadDiagnosticReportSettings();

        void LoadArchiverStatsReportSettings();

        MachineReportSettings GetMachineReportSettings();

        InventoryReportSettings GetInventoryReportSettings();

        DiagnosticReportSettings GetDiagnosticReportSettings();

        ArchiverStatsReportSettings GetArchiverStatsReportSettings();
    }
}
