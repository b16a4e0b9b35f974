// Wire model of the online service, in the shape that the modules' own models map to by name.
using System.Collections.Generic;

namespace TelroTo.Modules.Core.Proxies.SystemReportProxy.Models
{
    public class DiskGroup
    {
        public IEnumerable<EncoderStats> EncoderStats { get; set; }
        public IEnumerable<ArchiverDiskStats> ArchiverDiskStats { get; set; }
    }
}
