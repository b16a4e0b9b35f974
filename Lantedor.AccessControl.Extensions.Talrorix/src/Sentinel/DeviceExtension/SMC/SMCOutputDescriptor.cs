/*
 * Describes one output of a unit, with its grant times and startup state, and round-trips it
 * through XML whose root element is Output. Setting XmlData parses the string into a fresh
 * descriptor and copies it onto this instance through the public CopyTo. If that parse fails, it
 * retries once with the legacy CloudLinkOutput elements renamed. Clone reuses CopyTo, and
 * FriendlyName, which XML never carries, is kept across a set. CanManageManualUnlock is derived
 * from the Href alone. Output-specific settings are parsed on demand from SpecificXmlInfo as
 * Mercury output XML.
 */
using System;
using System.Xml.Serialization;
using Lantedor.AccessControl.Extensions.Interfaces;
using Lantedor.AccessControl.Extensions.Talrorix;
using Lantedor.Sentinel.Common.Interfaces.DeviceExtension;
using Lantedor.Sentinel.Common.XmlBusinessObjects;
using Lantedor.Synergis.Common.XmlBusinessObjects.InterfaceModule.Mercury;
using Lantedor.Sentinel.DeviceExtension.Talrorix;
using Lantedor.Serialization;
using Lantedor.Synergis.Common.Config.Enumerations;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Sentinel.DeviceExtension.SMC
{
    /// <summary>
    /// Summary description for OutputDescriptor.
    /// </summary>
    [XmlRoot(ElementName = "Output"), Serializable]
    public class SMCOutputDescriptor : IOutput, ISMCOutputDescriptor
    {
        /// <summary>
        /// Computed rather than stored, so it is left out of XML.
        /// </summary>
        [XmlIgnore]
        public bool CanManageManualUnlock
        {
            get
            {
                // Only an Href containing Sargent, matched ordinally and case-sensitively, is
                // examined. Any other Href, null included, can manage manual unlock.
                if (Href != null && Href.Contains("Sargent"))
                {
                    // Matches /Interface/ followed by sixteen letters, digits or underscores,
                    // ignoring case.
                    const string regularExpPattern = @"/Interface/\w{16}";
                    System.Text.RegularExpressions.Match match = System.Text.RegularExpressions.Regex.Match(Href,
                        regularExpPattern, System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                    // Example: a Sargent Href ending /Interface/ABCDEFGHIJKLMNAP leaves the tail
                    // ABCDEFGHIJKLMNAP. Its index 14 is A, so the result is false; any other
                    // character at that index gives true.
                    if (match.Success)
                        return match.Value.Replace("/Interface/", "")[14] != 'A';
                }

                // Also reached when a Sargent Href has no such segment.
                return true;
            }
        }

        public string Description { get; set; }
        public string DeviceSerial { get; set; }
        public uint ExtendedGrantTime { get; set; }
        [XmlIgnore]
        public string FriendlyName { get; set; }
        public string Href { get; set; }
        public Guid? InterfaceModuleGuid { get; set; }
        public string InterfaceModuleUniqueId { get; set; }
        public string InterfaceTypeId { get; set; }
        public bool IsLicensed { get; set; }
        public string Manufacturer { get; set; }
        public uint NormalGrantTime { get; set; }
        public bool NormallyOpen { get; set; }
        public bool Promiscuous { get; set; }
        public string SpecificXmlInfo { get; set; }
        public OutputState StateOnStartup { get; set; }
        [XmlIgnore]
        public string UniqueID
        {
            // Href doubles as the identifier, so equal Hrefs give equal UniqueIDs.
            get { return Href; }
        }
        public override string ToString()
        {
            return "SMCOutputDescriptor : " + Href;
        }

        [XmlIgnore]
        public string XmlData
        {
            get => Serialize();
            set
            {
                // Empty input leaves the descriptor unchanged. Only an InvalidOperationException
                // from the first parse leads to the renamed retry.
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
                            .Replace("<CloudLinkOutput ", "<Output ")
                            .Replace("<CloudLinkOutput>", "<Output>")
                            .Replace("</CloudLinkOutput>", "</Output>");
                        // A failure here propagates to the caller of the setter.
                        InternalSetXmlData(upgradedXml);
                    }
                }
            }
        }

        private void InternalSetXmlData(string value)
        {
            var xml = Deserialize(value);
            // FriendlyName is not in the XML, so the current value is placed on the parsed object
            // before that object overwrites this one. A null parse changes nothing.
            if (xml != null)
                xml.FriendlyName = FriendlyName;
            xml?.CopyTo(this);
        }

        public string Serialize()
        {
            return XmlHelpers.SerializeToCompactXml(this, false);
        }

        public static SMCOutputDescriptor Deserialize(string xml)
        {
            return XmlHelpers.Deserialize<SMCOutputDescriptor>(xml, false);
        }

        public AccessControlInterfaceType InterfaceType { get; set; }

        string IDeviceUnderInterface.InterfaceUniqueId => InterfaceModuleUniqueId;

        public string InterfaceModuleName { get; set; }

        public string FirmwareVersion { get; set; }
        public string SecurityProtocol { get; set; }
        public string IPAddress { get; set; }
        public string Model { get; set; }

        #region IDeviceSpecificXMLFormatter Interface

        public Type GetXmlType(AccessControlInterfaceType interfaceType)
        {
            return DeviceDescriptorCommon.GetOutputXmlType(interfaceType);
        }

        public IDevice BuildDeviceFromXml(string xml, Type deviceType)
        {
            // Always returns null.
            return null;
        }
        #endregion

        // Make it a deep copy, so unchanged descriptors still return a new copy.
        public object Clone()
        {
            var clone = new SMCOutputDescriptor();
            CopyTo(clone);
            return clone;
        }

        /// <summary>
        /// The parameter is typed as IOutput, but the target must be an SMCOutputDescriptor. With
        /// any other implementation the as-cast gives null and the first assignment throws
        /// NullReferenceException. Every settable property is copied, FriendlyName included, and a
        /// new one must be added here to survive Clone and an XmlData set.
        /// </summary>
        public void CopyTo(IOutput uncastedTarget)
        {
            (uncastedTarget as SMCOutputDescriptor).Description = Description;
            (uncastedTarget as SMCOutputDescriptor).DeviceSerial = DeviceSerial;
			
            (uncastedTarget as SMCOutputDescriptor).ExtendedGrantTime = ExtendedGrantTime;
            (uncastedTarget as SMCOutputDescriptor).FriendlyName = FriendlyName;
            (uncastedTarget as SMCOutputDescriptor).Href = Href;
            (uncastedTarget as SMCOutputDescriptor).InterfaceModuleGuid = InterfaceModuleGuid;
            (uncastedTarget as SMCOutputDescriptor).InterfaceModuleUniqueId = InterfaceModuleUniqueId;
            (uncastedTarget as SMCOutputDescriptor).InterfaceTypeId = InterfaceTypeId;
            (uncastedTarget as SMCOutputDescriptor).IsLicensed = IsLicensed;
            (uncastedTarget as SMCOutputDescriptor).Manufacturer = Manufacturer;
            (uncastedTarget as SMCOutputDescriptor).NormalGrantTime = NormalGrantTime;
            (uncastedTarget as SMCOutputDescriptor).NormallyOpen = NormallyOpen;
            (uncastedTarget as SMCOutputDescriptor).Promiscuous = Promiscuous;
            (uncastedTarget as SMCOutputDescriptor).SpecificXmlInfo = SpecificXmlInfo;
            (uncastedTarget as SMCOutputDescriptor).StateOnStartup = StateOnStartup;
            (uncastedTarget as SMCOutputDescriptor).FirmwareVersion = FirmwareVersion;
            (uncastedTarget as SMCOutputDescriptor).SecurityProtocol = SecurityProtocol;
            (uncastedTarget as SMCOutputDescriptor).IPAddress = IPAddress;
            (uncastedTarget as SMCOutputDescriptor).Model = Model;
            (uncastedTarget as SMCOutputDescriptor).InterfaceType = InterfaceType;
            (uncastedTarget as SMCOutputDescriptor).InterfaceModuleName = InterfaceModuleName;
        }

        public static SMCOutputDescriptor CreateFromOutputModel(string smcSerialNumber, SMCOutputModel outputModel)
        {
            var outputDescriptor = new SMCOutputDescriptor();
            // The shared helper fills the descriptor from the model and the unit serial; nothing
            // else is set here.
            DeviceDescriptorCommon.FillOutputDescriptorFromModel(smcSerialNumber, outputModel, outputDescriptor);
            return outputDescriptor;
        }

        public XmlBusinessObjectBase GetOutputSpecificXml()
        {
            var outputSpecificXml = SpecificXmlInfo;
            // A null or empty SpecificXmlInfo yields null without parsing.
            if (string.IsNullOrEmpty(outputSpecificXml))
                return null;

            // Always parsed as Mercury output XML. A result of any other type becomes null through
            // the as-cast.
            return XmlBusinessObjectBase.Deserialize(outputSpecificXml, typeof(MercuryOutputSpecificXml)) as XmlBusinessObjectBase;
        }

    }
}
