// Model of the Security Center platform server's answers, in the shape the modules map from by name.
using System.Collections.Generic;

namespace TelroTo.Modules.Core.Proxies.SecurityCenterProxy.Models
{
    public class DiskGroup
    {
        public IEnumerable<EncoderStats> EncoderStats { get; set; }
        public IEnumerable<ArchiverDiskStats> ArchiverDiskStats { get; set; }
    }
}
