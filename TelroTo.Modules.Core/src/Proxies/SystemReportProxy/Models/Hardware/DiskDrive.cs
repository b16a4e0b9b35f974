namespace TelroTo.Modules.Core.Proxies.SystemReportProxy.Models.Hardware
{
    /// <summary>
    /// Wire form of a disk drive in the machine report.
    /// </summary>
    public class DiskDrive
    {
        public string Model { get; set; }
        public string InterfaceType { get; set; }
        public long Size { get; set; }
    }
}
