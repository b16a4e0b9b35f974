
/*
 * Plain data holder describing one interface module for system reporting, with identity, hardware,
 * network and state fields. Most values are kept as strings, and the nullable booleans leave a
 * fault, tamper or federation flag unset when it is not known rather than forcing false.
 */
namespace TelroTo.Modules.SystemReporting.Business.Models
{
    public class InterfaceModule
    {
        public string IdHash { get; set; }

        public string Manufacturer { get; set; }

        public string Model { get; set; }

        public string FirmwareVersion { get; set; }

        public string InterfaceType { get; set; }

        public string RunningState { get; set; }

        public string CreationTime { get; set; }

        public bool? IsFederated { get; set; }

        public bool? AcFail { get; set; }

        public bool? BatteryFail { get; set; }

        public string SecurityProtocol { get; set; }

        public bool? Tamper { get; set; }

        public string Id { get; set; }

        public string IPAddress { get; set; }

        public string Name { get; set; }

        public string PhysicalName { get; set; }

        public string Description { get; set; }

        public string LogicalId { get; set; }

        public string OwnerMasterRole { get; set; }
    }
}
