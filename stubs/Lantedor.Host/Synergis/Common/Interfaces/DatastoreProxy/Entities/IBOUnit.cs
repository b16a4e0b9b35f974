// Stand-in for the host platform's unit entity (a device on the network: video unit, controller...).
using System;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public interface IBOUnit : IBOEntity
    {
        bool SupportsCertificateManagement { get; }

        /// <summary>The Guid of the unit's last uploaded certificate in the directory.</summary>
        Guid CertificateId { get; }

        bool SupportsPasswordChange { get; }

        /// <summary>When the unit's password was last changed (null when never).</summary>
        DateTime? LastPasswordChange { get; }

        string Manufacturer { get; }

        string Model { get; }

        string FirmwareVersion { get; }

        string PlatformVersion { get; }

        string PhysicalAddress { get; }

        /// <summary>Where the unit's firmware upgrade stands (null when none was scheduled).</summary>
        Lantedor.Platform.Common.Define.FirmwareUpgradeState FirmwareUpgradeState { get; set; }

        /// <summary>The devices (inputs, outputs, readers, cameras) of the unit.</summary>
        System.Collections.Generic.IList<Guid> Devices { get; }
    }
}
