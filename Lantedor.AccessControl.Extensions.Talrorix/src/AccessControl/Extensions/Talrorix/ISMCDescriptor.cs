// What a Talrorix (SMC) unit's device descriptors share, as filled from the unit's models.
using System;
using Lantedor.AccessControl.Extensions.Interfaces;
using Lantedor.Synergis.Common.Config.Enumerations;

namespace Lantedor.AccessControl.Extensions.Talrorix
{
    /// <summary>
    /// Every member is a settable property, so a descriptor is filled one field at a time after it
    /// is built; the reader descriptor interface adds its reader fields on top of these.
    /// </summary>
    public interface ISMCDescriptor : IDeviceUnderInterface
    {
        string DeviceSerial { get; set; }
        string Href { get; set; }
        string Manufacturer { get; set; }
        string Description { get; set; }
        bool IsLicensed { get; set; }
        string InterfaceModuleUniqueId { get; set; }
        /// <summary>
        /// Nullable, unlike the string InterfaceModuleUniqueId, so a descriptor can carry no module
        /// Guid at all.
        /// </summary>
        Guid? InterfaceModuleGuid { get; set; }
        AccessControlInterfaceType InterfaceType { get; set; }
        string FriendlyName { get; set; }
        string InterfaceTypeId { get; set; }
        string SpecificXmlInfo { get; set; }
        string InterfaceModuleName { get; set; }
    }
}
