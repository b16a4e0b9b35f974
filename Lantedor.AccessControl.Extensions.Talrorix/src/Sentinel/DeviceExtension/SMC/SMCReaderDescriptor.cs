/*
 * Describes one reader of a unit, with its reader type, configurable types, encryption status and
 * a mixed-mode flag, and round-trips it through XML whose root element is Reader. Setting XmlData
 * parses the string into a fresh descriptor and copies it onto this instance through CopyTo. If
 * that parse fails, it retries once with the legacy CloudLinkReader elements renamed. Clone uses
 * the same CopyTo, and FriendlyName, which XML never carries, survives a set. InterfaceEntityGuid,
 * InterfaceName and InterfaceUniqueId are read-only views of the InterfaceModule properties.
 * Descriptors are built from a reader model by the shared fill helper, optionally with the
 * mixed-mode flag set afterwards.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Lantedor.AccessControl.Extensions.Interfaces;
using Lantedor.AccessControl.Extensions.Talrorix;
using Lantedor.Sentinel.Common.Config.Enumerations;
using Lantedor.Sentinel.Common.Interfaces.DeviceExtension;
using Lantedor.Sentinel.Common.XmlBusinessObjects;
using Lantedor.Synergis.Common.XmlBusinessObjects.InterfaceModule.Mercury;
using Lantedor.Sentinel.DeviceExtension.Talrorix;
using Lantedor.Serialization;
using Lantedor.Synergis.Common.Config.Enumerations;

namespace Lantedor.Sentinel.DeviceExtension.SMC
{
    /// <summary>
    /// Summary description for ReaderDescriptor.
    /// </summary>
    [XmlRoot(ElementName = "Reader"), Serializable]
    public class SMCReaderDescriptor : IReader, ISMCReaderDescriptor
    {
        public string Description { get; set; }
        public string DeviceSerial { get; set; }
        [XmlIgnore]
        public string FriendlyName { get; set; }
        [XmlIgnore]
        public string PhysicalName => FriendlyName;

        public string Href { get; set; }
        public Guid? InterfaceModuleGuid { get; set; }
        public string InterfaceModuleUniqueId { get; set; }
        public string InterfaceTypeId { get; set; }
        public bool IsLicensed { get; set; }
        public string Manufacturer { get; set; }
        public string Model { get; set; }
        public string SpecificXmlInfo { get; set; }

        [XmlIgnore]
        public string UniqueID
        {
            // Href doubles as the identifier, so equal Hrefs give equal UniqueIDs.
            get { return Href; }
        }

        [XmlIgnore]
        public string XmlData
        {
            get => Serialize();
            set
            {
                // Empty input is ignored. Only an InvalidOperationException from the first parse
                // triggers the renamed retry, and a failure of that retry propagates.
                if (value.Length > 0)
                {
                    try
                    {
                        //this will throw when parsing the old format (auto-upgraded)
                        InternalSetXmlData(value);
                    }
                    catch (InvalidOperationException)
                    {
                        //now try to remove old namespace and provider name
                        var upgradedXml = value
                            .Replace("<CloudLinkReader ", "<Reader ")
                            .Replace("<CloudLinkReader>", "<Reader>")
                            .Replace("</CloudLinkReader>", "</Reader>");
                        InternalSetXmlData(upgradedXml);
                    }
                }
            }
        }

        private void InternalSetXmlData(string value)
        {
            var xml = Deserialize(value);
            // The XML carries no FriendlyName, so carrying it onto the parsed object keeps CopyTo
            // from clearing it. A null parse changes nothing.
            if (xml != null)
                xml.FriendlyName = FriendlyName;
            xml?.CopyTo(this);
        }

        public AccessControlInterfaceType InterfaceType { get; set; }

        /// <summary>
        /// These three have no setters and follow InterfaceModuleGuid, InterfaceModuleName and
        /// InterfaceModuleUniqueId, so they change only through those properties.
        /// </summary>
        public Guid? InterfaceEntityGuid => InterfaceModuleGuid;

        public string InterfaceName => InterfaceModuleName;

        public string InterfaceUniqueId => InterfaceModuleUniqueId;

        public string InterfaceModuleName { get; set; }

        public string FirmwareVersion { get; set; }

        public string SecurityProtocol { get; set; }

        public string IPAddress { get; set; }

        #region IDeviceSpecificXMLFormatter Interface
        public IDevice BuildDeviceFromXml(string xml, Type deviceType)
        {
            // Always returns null.
            return null;
        }
        #endregion

        // Make it a deep copy, so unchanged descriptors still return a new copy.
        public object Clone()
        {
            var clone = new SMCReaderDescriptor();
            CopyTo(clone);
            return clone;
        }

        /// <summary>
        /// The target must be an SMCReaderDescriptor, or the as-cast gives null and the first
        /// assignment throws NullReferenceException. Every settable property is copied, including
        /// the mixed-mode flag and the reader type fields, and a new one must be added here to
        /// survive Clone and an XmlData set. ConfigurableReaderTypes is assigned by reference, so a
        /// clone and its source share one list.
        /// </summary>
        public void CopyTo(IReader uncastedTarget)
        {

            (uncastedTarget as SMCReaderDescriptor).Description = Description;
            (uncastedTarget as SMCReaderDescriptor).DeviceSerial = DeviceSerial;
            (uncastedTarget as SMCReaderDescriptor).FriendlyName = FriendlyName;
            (uncastedTarget as SMCReaderDescriptor).HandleAccessDecisionsAsMixedMode = HandleAccessDecisionsAsMixedMode;
            (uncastedTarget as SMCReaderDescriptor).Href = Href;
            (uncastedTarget as SMCReaderDescriptor).InterfaceModuleGuid = InterfaceModuleGuid;
            (uncastedTarget as SMCReaderDescriptor).InterfaceModuleUniqueId = InterfaceModuleUniqueId;
            (uncastedTarget as SMCReaderDescriptor).InterfaceTypeId = InterfaceTypeId;
            (uncastedTarget as SMCReaderDescriptor).IsLicensed = IsLicensed;
            (uncastedTarget as SMCReaderDescriptor).Manufacturer = Manufacturer;
            (uncastedTarget as SMCReaderDescriptor).SpecificXmlInfo = SpecificXmlInfo;
            (uncastedTarget as SMCReaderDescriptor).SecurityProtocol = SecurityProtocol;
            (uncastedTarget as SMCReaderDescriptor).IPAddress = IPAddress;
            (uncastedTarget as SMCReaderDescriptor).FirmwareVersion = FirmwareVersion;
            (uncastedTarget as SMCReaderDescriptor).Model = Model;
            (uncastedTarget as SMCReaderDescriptor).InterfaceType = InterfaceType;
            (uncastedTarget as SMCReaderDescriptor).InterfaceModuleName = InterfaceModuleName;
            (uncastedTarget as SMCReaderDescriptor).ReaderType = ReaderType;
            (uncastedTarget as SMCReaderDescriptor).ConfigurableReaderTypes = ConfigurableReaderTypes;
            (uncastedTarget as SMCReaderDescriptor).EncryptionStatus = EncryptionStatus;
        }

        public XmlBusinessObjectBase GetReaderSpecificXml()
        {
            var readerSpecificXml = SpecificXmlInfo;
            // A null or empty SpecificXmlInfo yields null without parsing.
            if (string.IsNullOrEmpty(readerSpecificXml))
                return null;

            // Always parsed as Mercury reader XML. A result of any other type becomes null through
            // the as-cast.
            return XmlBusinessObjectBase.Deserialize(readerSpecificXml, typeof(MercuryReaderSpecificXml)) as XmlBusinessObjectBase;
        }

        public Type GetXmlType(AccessControlInterfaceType interfaceType)
        {
            return DeviceDescriptorCommon.GetReaderXmlType(interfaceType);
        }

        public bool IsPreferredDoorLock(IOutput doorLockDescriptor, bool isCardInCardOutContext)
        {
            // Every output counts as a preferred door lock, whatever the card-in/card-out context.
            return true;
        }

        public static SMCReaderDescriptor CreateFromReaderModel(string smcSerialNumber, SMCReaderModel readerModel)
        {
            var readerDescriptor = new SMCReaderDescriptor();
            // The shared helper fills the descriptor from the model and the unit serial.
            DeviceDescriptorCommon.FillReaderDescriptorFromModel(smcSerialNumber, readerModel, readerDescriptor);
            return readerDescriptor;
        }

        /// <summary>Access decisions at this reader are taken by the host and the unit together (mixed mode).</summary>
        public bool HandleAccessDecisionsAsMixedMode { get; set; }

        /// <summary>As the two-argument form, the reader's decisions handled in mixed mode or not.</summary>
        public static SMCReaderDescriptor CreateFromReaderModel(string smcSerialNumber, SMCReaderModel readerModel, bool handleAsMixedMode)
        {
            // Builds through the two-argument overload, then sets only the mixed-mode flag. The
            // flag is not XmlIgnore, so it is kept by XML round-trips as well as by CopyTo.
            var readerDescriptor = CreateFromReaderModel(smcSerialNumber, readerModel);
            readerDescriptor.HandleAccessDecisionsAsMixedMode = handleAsMixedMode;
            return readerDescriptor;
        }

        public string Serialize()
        {
            return XmlHelpers.SerializeToCompactXml(this, false);
        }

        public static SMCReaderDescriptor Deserialize(string xml)
        {
            return XmlHelpers.Deserialize<SMCReaderDescriptor>(xml, false);
        }

        public DeviceReaderType ReaderType { get; set; }

        /// <summary>
        /// Stays null unless the fill helper or a caller assigns a list.
        /// </summary>
        public List<DeviceReaderType> ConfigurableReaderTypes { get; set; }

        public DeviceReaderEncryptionStatus EncryptionStatus { get; set; }
    }
}
