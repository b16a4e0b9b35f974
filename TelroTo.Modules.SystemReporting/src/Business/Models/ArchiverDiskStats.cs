/*
 * Disk figures for one archiver: three long amounts and a load percentage, none derived here.
 */
namespace TelroTo.Modules.SystemReporting.Business.Models
{
    public class ArchiverDiskStats
    {
        public long AvailableSpace { get; set; }
        public long UsedSpace { get; set; }
        public long FreeSpace { get; set; }
        public double LoadPercent { get; set; }
    }
}
