// Model of the Security Center platform server's answers, in the shape the modules map from by name.
using System;

namespace TelroTo.Modules.Core.Proxies.SecurityCenterProxy.Models
{
    public class SpecificConfig
    {
        public string DriverName { get; set; }

        public Guid DriverGuid { get; set; }

        public Guid HostedDriverGuid { get; set; }
    }
}
