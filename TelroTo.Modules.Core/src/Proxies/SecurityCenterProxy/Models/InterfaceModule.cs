// Model of the Security Center platform server's answers, in the shape the modules map from by name.

namespace TelroTo.Modules.Core.Proxies.SecurityCenterProxy.Models
{
    public class InterfaceModule : Unit
    {
        public string InterfaceType { get; set; }

        public bool? AcFail { get; set; }

        public bool? BatteryFail { get; set; }

        public string SecurityProtocol { get; set; }

        public bool? Tamper { get; set; }

        public string IPAddress { get; set; }

        public string PhysicalName { get; set; }

    }
}
