// Model of the Security Center platform server's answers, in the shape the modules map from by name.
namespace TelroTo.Modules.Core.Proxies.SecurityCenterProxy.Models
{
    public class ArchiverDiskStats
    {
        public long AvailableSpace { get; set; }
        public long UsedSpace { get; set; }
        public long FreeSpace { get; set; }
        public double LoadPercent { get; set; }
    }
}
