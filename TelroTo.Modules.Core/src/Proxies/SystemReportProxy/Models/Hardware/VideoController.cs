namespace TelroTo.Modules.Core.Proxies.SystemReportProxy.Models.Hardware
{
    /// <summary>
    /// Wire form of a video controller in the machine report.
    /// </summary>
    public class VideoController
    {
        public string Name { get; set; }
        public string DriverVersion { get; set; }
    }
}
