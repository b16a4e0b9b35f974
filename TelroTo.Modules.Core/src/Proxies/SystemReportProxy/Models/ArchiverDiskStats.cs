// Wire model of the online service, in the shape that the modules' own models map to by name.
namespace TelroTo.Modules.Core.Proxies.SystemReportProxy.Models
{
    public class ArchiverDiskStats
    {
        public long AvailableSpace { get; set; }
        public long UsedSpace { get; set; }
        public long FreeSpace { get; set; }
        public double LoadPercent { get; set; }
    }
}
