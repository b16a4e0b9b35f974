// Stand-in for the host's licence-plate reader unit entity.
using System;
using System.Collections.Generic;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public interface IBOLprUnit : IBOEntity
    {
        IList<Guid> Devices { get; }

        Lantedor.Synergis.Common.Enumerations.LprUnitType LprUnitType { get; }

        /// <summary>How the unit is reached (null when it has no connection settings).</summary>
        Lantedor.LicensePlateManagement.Common.Net.Connectivity.ConnectionInfo ConnectionInfo { get; }

        System.Net.NetworkInformation.PhysicalAddress PhysicalAddress { get; }

        string FirmwareVersion { get; }

        string Manufacturer { get; }

        string Model { get; }

        string IPAddress { get; }

        string SerialNumber { get; }

        TimeZoneInfo TimeZone { get; }

        string Username { get; }

        System.Security.SecureString Password { get; }

        Lantedor.Security.PasswordStrengthEstimation.PasswordStrength PasswordStrength { get; }

        DateTime? LastPasswordChange { get; }

        /// <summary>Whether the unit speaks the LPM protocol.</summary>
        bool SupportsLPMProtocol { get; }

        /// <summary>The application of that kind installed on the unit, or null.</summary>
        LprInstalledApplication GetInstalledApplication(Lantedor.LicensePlateManagement.Common.Enumerations.LprApplicationType applicationType);
    }
}
