/*
 * Describes one input of a unit and round-trips it through compact XML whose root element is
 * Input. Setting XmlData parses the string into a fresh descriptor and copies its values onto this
 * instance through CopyTo. If that parse fails, it retries once with the legacy CloudLinkInput
 * element renamed. Clone uses the same CopyTo. FriendlyName is never written to XML, so an XmlData
 * set keeps the current value. Input-specific settings are held as an XML string in
 * SpecificXmlInfo and parsed on demand as Mercury input XML.
 */
using Lantedor.Sentinel.Common.Interfaces.DeviceExtension;
using System;
using Lantedor.Sentinel.DeviceExtension.Talrorix;
using System.Xml.Serialization;
using Lantedor.AccessControl.Extensions.Interfaces;
using Lantedor.AccessControl.Extensions.Talrorix;
using Lantedor.Sentinel.Common.XmlBusinessObjects;
using Lantedor.Serialization;
using Lantedor.Synergis.Common.XmlBusinessObjects.InterfaceModule.Mercury;
using Lantedor.Synergis.Common.Config.Enumerations;

namespace Lantedor.Sentinel.DeviceExtension.SMC
{
    /// <summary>
    /// Summary description for InputDescriptor.
    /// </summary>
    [XmlRoot(ElementName = "Input"), Serializable]
    public class SMCInputDescriptor : IInput, ISMCInputDescriptor
    {
        public bool CanChangeNONC { get; set; }
        
        /// <summary>
        /// Both detection capabilities are fixed to true for every instance and left out of XML, so
        /// nothing read from XML can change them.
        /// </summary>
        [XmlIgnore]
        public bool CanDetectDoorOpenTooLong => true;

        [XmlIgnore]
        public bool CanDetectForceDoor => true;

        public string Description { get; set; }
        public string DeviceSerial { get; set; }
        [XmlIgnore]
        public string FriendlyName { get; set; }
        public string Href { get; set; }
        public Guid? InterfaceModuleGuid { get; set; }
        public string InterfaceModuleUniqueId { get; set; }
        public string InterfaceTypeId { get; set; }
        public bool IsCustomContactType { get; set; }
        public bool IsLicensed { get; set; }
        public string Manufacturer { get; set; }
        public bool NormallyOpen { get; set; }
        public string SpecificXmlInfo { get; set; }
        public ESupervisedInput Supervised { get; set; }
        public ESupervisedInput SupervisedCapability { get; set; }
        public string FirmwareVersion { get; set; }
        public string SecurityProtocol { get; set; }
        public string IPAddress { get; set; }
        public string Model { get; set; }

        [XmlIgnore]
        public string UniqueID
        {
            // Href doubles as the identifier, so two descriptors with the same Href share a
            // UniqueID.
            get { return Href; }
        }

        [XmlIgnore]
        public string XmlData
        {
            // Reading XmlData serializes the current state, and FriendlyName and the other
            // XmlIgnore members are absent from the result.
            get => Serialize();
            set
            {
                // An empty string leaves every property unchanged.
                if (value.Length > 0)
                {
                    // Only InvalidOperationException triggers the legacy retry; any other
                    // exception propagates from the first attempt.
                    try
                    {
                        //this will throw when parsing the old format (auto-upgraded)
                        InternalSetXmlData(value);
                    }
                    catch (InvalidOperationException)
                    {
                        //now try to remove old namespace and provider name
                        var upgradedXml = value
                            .Replace("<CloudLinkInput ", "<Input ")
                            .Replace("<CloudLinkInput>", "<Input>")
                            .Replace("</CloudLinkInput>", "</Input>");
                        // If the renamed XML still fails to parse, this second exception
                        // propagates to the caller of the setter. Example:
                        // <CloudLinkInput><Href>x</Href></CloudLinkInput> becomes
                        // <Input><Href>x</Href></Input> before the second attempt.
                        InternalSetXmlData(upgradedXml);
                    }
                }
            }
        }

        private void InternalSetXmlData(string value)
        {
            var xml = Deserialize(value);
            // FriendlyName is XmlIgnore, so the parsed object has none. Giving it this instance's
            // value first keeps CopyTo from blanking it.
            if (xml != null)
                xml.FriendlyName = FriendlyName;
            // A null parse result leaves this instance untouched.
            xml?.CopyTo(this);
        }

        public string Serialize()
        {
            return XmlHelpers.SerializeToCompactXml(this, false);
        }

        public static SMCInputDescriptor Deserialize(string xml)
        {
            return XmlHelpers.Deserialize<SMCInputDescriptor>(xml, false);
        }

        public AccessControlInterfaceType InterfaceType { get; set; }

        public string InterfaceName { get; set; }

        string IDeviceUnderInterface.InterfaceUniqueId => InterfaceModuleUniqueId;

        public string InterfaceModuleName { get; set; }

        #region IDeviceSpecificXMLFormatter Interface
        public IDevice BuildDeviceFromXml(string xml, Type deviceType)
        {
            // Always returns null; no device is built from XML here.
            return null;
        }
        #endregion

        // Make it a deep copy, so unchanged descriptors still return a new copy.
        public object Clone()
        {
            // Fields not listed in CopyTo start at their defaults in the clone.
            var clone = new SMCInputDescriptor();
            CopyTo(clone);
            return clone;
        }

        public XmlBusinessObjectBase GetInputSpecificXml()
        {
            var inputSpecificXml = SpecificXmlInfo;
            // A null or empty SpecificXmlInfo yields null without a parse attempt.
            if (string.IsNullOrEmpty(inputSpecificXml))
                return null;

            // The text is always parsed as Mercury input XML. A result that is not an
            // XmlBusinessObjectBase becomes null through the as-cast.
            return XmlBusinessObjectBase.Deserialize(inputSpecificXml, typeof(MercuryInputSpecificXml)) as XmlBusinessObjectBase;
        }

        public Type GetXmlType(AccessControlInterfaceType interfaceType)
        {
            // The choice of XML type by interface type is left to the shared helper.
            return DeviceDescriptorCommon.GetInputXmlType(interfaceType);
        }

        /// <summary>
        /// Copies every settable property, FriendlyName included. A new settable property must be
        /// added here, or Clone and an XmlData set will drop it.
        /// </summary>
        private void CopyTo(SMCInputDescriptor target)
        {
            target.CanChangeNONC = CanChangeNONC;
            target.Description = Description;
            target.DeviceSerial = DeviceSerial;
            target.FriendlyName = FriendlyName;
            target.Href = Href;
            target.InterfaceModuleGuid = InterfaceModuleGuid;
            target.InterfaceModuleUniqueId = InterfaceModuleUniqueId;
            target.InterfaceTypeId = InterfaceTypeId;
            target.IsCustomContactType = IsCustomContactType;
            target.IsLicensed = IsLicensed;
            target.Manufacturer = Manufacturer;
            target.NormallyOpen = NormallyOpen;
            target.SpecificXmlInfo = SpecificXmlInfo;
            target.Supervised = Supervised;
            target.SupervisedCapability = SupervisedCapability;
            target.SecurityProtocol = SecurityProtocol;
            target.IPAddress = IPAddress;
            target.FirmwareVersion = FirmwareVersion;
            target.Model = Model;
            target.InterfaceType = InterfaceType;
            target.InterfaceModuleName = InterfaceModuleName;
            target.InterfaceName = InterfaceName;
        }

        public static SMCInputDescriptor CreateFromInputModel(string smcSerialNumber, SMCInputModel inputModel)
        {
            var inputDescriptor = new SMCInputDescriptor();
            // The shared helper fills the empty descriptor from the model and the unit serial, so
            // the result holds only what that helper sets.
            DeviceDescriptorCommon.FillInputDescriptorFromModel(smcSerialNumber, inputModel, inputDescriptor);
            return inputDescriptor;
        }
    }
}
