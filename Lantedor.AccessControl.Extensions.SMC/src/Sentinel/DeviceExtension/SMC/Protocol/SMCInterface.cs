using System;
using System.Xml.Serialization;

namespace Lantedor.Sentinel.DeviceExtension.SMC.Protocol
{
    /// <summary>
    /// An interface module as the unit reports it (InterfaceInquiry): where it sits in the unit's tree
    /// (<see cref="Pointer"/>, <see cref="ParentInterface"/>), what it is and its trouble inputs.
    /// </summary>
    [XmlType("Interface")]
    public class SMCInterface
    {
        /// <summary>Path of the module on the unit, e.g. "/Interfaces/Mercury/EP1502/Port1/0".</summary>
        public string Pointer { get; set; }

        public Guid? EntityGuid { get; set; }

        /// <summary>The unit's name of the module type, read by DeviceDescriptorCommon.GetInterfaceType.</summary>
        public string Type { get; set; }

        public string ParentInterface { get; set; }

        public string FirmwareVersion { get; set; }

        public string SecurityProtocol { get; set; }

        public string IPAddress { get; set; }

        public string Manufacturer { get; set; }

        public string Model { get; set; }

        public string Description { get; set; }

        public bool IsTampered { get; set; }

        public bool AcFailing { get; set; }

        public bool BatteryFailing { get; set; }

        /// <summary>Beyond its capacities while running double-degraded.</summary>
        public bool DoubleDegradedCapacitiesExceeded { get; set; }

        /// <summary>The module's own status text, when it reports one.</summary>
        public string Status { get; set; }

        /// <summary>The module answers the unit.</summary>
        public bool IsOnline { get; set; }

        /// <summary>The unit is still synchronising the module.</summary>
        public bool Syncing { get; set; }

        public override string ToString() => $"{Manufacturer} {Type} at {Pointer}";
    }
}
