/*
 * Diagnostic report settings source, exposing a Load operation and a getter that returns the
 * settings object.
 */
using System.Xml.Serialization;
using TelroTo.Common;
using TelroTo.Common.Logging;
using TelroTo.Modules.SystemReporting.Business.Models;

namespace TelroTo.Modules.SystemReporting.Repositories
{
    public interface IDiagnosticReportSettingsRepository
    {
        void Load();

        DiagnosticReportSettings GetDiagnosticReportSettings();
    }
}
