namespace TelroTo.Modules.Core.Proxies.SystemReportProxy.Models.Hardware
{
    /// <summary>
    /// Wire form of physical memory in the machine report.
    /// </summary>
    public class PhysicalMemory
    {
        public string Manufacturer { get; set; }
        public long Size { get; set; }
    }
}
