using TelroTo.Modules.Core.Proxies.SystemReportProxy;

namespace TelroTo.Modules.Core.Factories
{
    public interface ISystemReportServiceFactory
    {
        ISystemReportService GetSystemReportService();

        /// <summary>Drops the online token, so that the next service asks for a new one.</summary>
        void ResetToken();
    }
}
