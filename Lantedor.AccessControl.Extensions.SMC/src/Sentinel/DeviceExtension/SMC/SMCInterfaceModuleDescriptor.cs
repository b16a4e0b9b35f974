/*
 * Describes one interface module reported by an SMC unit and builds that description from an
 * SMCInterface model. CreateFromInterfaceModel reads the interface type and computes a display
 * name with CreateFriendlyNameFromInterfaceModel. It then passes the model's pointer, GUID, type,
 * parent, firmware, protocol, IP address, manufacturer and model to the constructor, which
 * rewrites one manufacturer value. The friendly name takes one of two forms, depending on whether
 * the pointer path starts with DeviceDescriptorCommon.SkipName.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using Lantedor.AccessControl.Interfaces.Devices;
using Lantedor.Sentinel.DeviceExtension.SMC.Protocol;
using Lantedor.Sentinel.DeviceExtension.Talrorix;
using Lantedor.Synergis.Common.Config.Enumerations;

namespace Lantedor.Sentinel.DeviceExtension.SMC
{
    internal class SMCInterfaceModuleDescriptor : IInterfaceModuleInfo
    {
        /// <summary>
        /// Path segments dropped from the readable name. Matching is exact and case-sensitive, and
        /// the set is read only in the SkipName branch of CreateFriendlyNameFromInterfaceModel.
        /// </summary>
        private static HashSet<string> IgnoreParts = new HashSet<string>
        {
            "Devices",
            "Bus",
            "Interface",
            "Iface"
        };

        public string InterfaceUniqueId { get; set; }

        public string ParentInterfaceUniqueId { get; set; }

        public Guid? InterfaceEntityGuid { get; set; }

        public string RawInterfaceType { get; set; }

        public AccessControlInterfaceType InterfaceType { get; set; }

        public string InterfaceName { get; set; }

        public string FirmwareVersion { get; set; }

        public string SecurityProtocol { get; set; }

        public string Manufacturer { get; set; }

        public string IPAddress { get; set; }

        public string Model { get; set; }

        public SMCInterfaceModuleDescriptor(
            string interfaceUniqueId,
            Guid? interfaceEntityGuid,
            string rawInterfaceType,
            AccessControlInterfaceType interfaceType,
            string interfaceName,
            string parentInterfaceUniqueId,
            string firmwareVersion,
            string securityProtocol,
            string ipAddress,
            string manufacturer,
            string model)
        {
            RawInterfaceType = rawInterfaceType;

            InterfaceUniqueId = interfaceUniqueId;
            InterfaceEntityGuid = interfaceEntityGuid;
            InterfaceType = interfaceType;
            InterfaceName = interfaceName;
            ParentInterfaceUniqueId = parentInterfaceUniqueId;
            FirmwareVersion = firmwareVersion;
            SecurityProtocol = securityProtocol;
            IPAddress = ipAddress;
            // CreateFromInterfaceModel has already built the friendly name from the unmapped
            // manufacturer before this runs.
            Manufacturer = SMCInterfaceModuleDescriptor.FixSynergisIxManufacturer(manufacturer);
            Model = model;
        }

        /// <summary>
        /// Any unit that reports the manufacturer "SynergisIX" is shown as "Lantedor". Every other
        /// value, including null, passes through unchanged.
        /// </summary>
        private static string FixSynergisIxManufacturer(string manufacturer)
        {
            return manufacturer == "SynergisIX" ? "Lantedor" : manufacturer;
        }

        public static string CreateFriendlyNameFromInterfaceModel(SMCInterface interfaceModel)
        {
            var interfaceType = DeviceDescriptorCommon.GetInterfaceType(interfaceModel.Type);

            var namePath = DeviceDescriptorCommon.FixFriendlyName(interfaceType, interfaceModel.Pointer);

            // The readable form is tried only for SkipName paths with both manufacturer and type
            // set. Otherwise, or if anything inside throws, the hyphenated fallback below is
            // built.
            if (namePath.StartsWith(DeviceDescriptorCommon.SkipName) && !String.IsNullOrEmpty(interfaceModel.Manufacturer) && !String.IsNullOrEmpty(interfaceModel.Type))
            {
                try
                {
                    // The first three non-empty segments are skipped, segments equal to the type,
                    // the manufacturer or an IgnoreParts entry are removed, and the rest are
                    // URL-decoded. Example: remaining segments Bus/Acme/External-Reader/Door%201,
                    // with manufacturer Acme and type External-Reader, leave only Door 1.
                    var nameParts =
                        namePath.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries)
                            .Skip(3)
                            .Where(part => part != interfaceModel.Type && part != interfaceModel.Manufacturer && !IgnoreParts.Contains(part))
                            .Select(part => HttpUtility.UrlDecode(part));

                    // Drops the 9-character External- prefix, so the example above becomes Acme -
                    // Reader (Door 1).
                    var typeName = interfaceModel.Type.StartsWith("External-") ? interfaceModel.Type.Substring(9) : interfaceModel.Type;

                    var renamedPath = string.Join(" - ", nameParts);

                    // One manufacturer value skips this format and returns the model's Description
                    // as is.
                    return interfaceModel.Manufacturer == "SynergisIX"
                        ? interfaceModel.Description
                    : $"{interfaceModel.Manufacturer} - {typeName} ({renamedPath})";
                }
                catch
                {
                }
            }

            var typeNameInFriendlyName = String.Empty;

            // Whether the type is repeated in the name depends only on the interface type mapping
            // in DeviceDescriptorCommon.
            if (DeviceDescriptorCommon.PrefixNeededOnInterfaceModuleName(interfaceType))
            {
                typeNameInFriendlyName = interfaceModel.Type + "-";
            }

            // In the fallback the SkipName prefix is cut, outer slashes are trimmed and inner ones
            // become hyphens; IgnoreParts is not applied and nothing is decoded. Example:
            // manufacturer Acme, no type prefix and remaining path /Bus/Ctl/ give Acme-Bus-Ctl.
            return
                interfaceModel.Manufacturer + "-" +
                typeNameInFriendlyName +
                (namePath.StartsWith(DeviceDescriptorCommon.SkipName) ? namePath.Substring(DeviceDescriptorCommon.SkipName.Length) : namePath).Trim('/').Replace('/', '-');
        }

        /// <summary>
        /// The unique id is the model's Pointer, the same path the friendly name is built from.
        /// </summary>
        public static SMCInterfaceModuleDescriptor CreateFromInterfaceModel(SMCInterface interfaceModel)
        {
            var interfaceType = DeviceDescriptorCommon.GetInterfaceType(interfaceModel.Type);

            var friendlyName = CreateFriendlyNameFromInterfaceModel(interfaceModel);

            return
                new SMCInterfaceModuleDescriptor(
                    interfaceModel.Pointer,
                    interfaceModel.EntityGuid,
                    interfaceModel.Type,
                    interfaceType,
                    friendlyName,
                    interfaceModel.ParentInterface,
                    interfaceModel.FirmwareVersion,
                    interfaceModel.SecurityProtocol,
                    interfaceModel.IPAddress,
                    interfaceModel.Manufacturer,
                    interfaceModel.Model);
        }
    }
}
