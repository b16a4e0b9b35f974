/*
 * Describes one output point as an XML-serializable object whose root element is Output. XmlData
 * writes its auto-properties as compact XML and reads XML back by deserializing a second instance
 * and copying its values in through the public CopyTo. During that load the current FriendlyName
 * is kept, since it is not part of the XML. Clone and CreateFromOutputModel produce new instances
 * through CopyTo and the shared DeviceDescriptorCommon helper. CanManageManualUnlock derives its
 * answer from the text of Href alone.
 */
using System;
using System.Xml.Serialization;
using System.Text.RegularExpressions;

using Lantedor.Sentinel.Common.Interfaces.DeviceExtension;
using Lantedor.AccessControl.Extensions.Interfaces;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Sentinel.Common.XmlBusinessObjects;
using Lantedor.Synergis.Common.Config.Enumerations;
using Lantedor.Sentinel.Common.XmlBusinessObjects.Versioning;
using Lantedor.Synergis.Common.XmlBusinessObjects.InterfaceModule.Mercury;
using Lantedor.Sentinel.DeviceExtension.Talrorix;
using Lantedor.AccessControl.Extensions.Talrorix;
using Lantedor.Helpers;
using Lantedor.Serialization;

namespace Lantedor.Sentinel.DeviceExtension.SMC
{
    /// <summary>
    /// SMC output descriptor
    /// </summary>
    [Serializable]
    [XmlRoot("Output")]
    public class SMCOutputDescriptor : IOutput, ISMCOutputDescriptor
    {
        #region IDevice Members
        /// <summary>
        /// Gets the uniqueID (href)
        /// </summary>
        /// <value></value>
        [XmlIgnore]
        public string UniqueID => this.Href;

        #endregion //IDevice Members

        #region IOutput Members

        [XmlIgnore]
        public bool CanManageManualUnlock
        {
            // Returns false only when Href contains the checked substring (case-sensitive) and the
            // sixteen word characters after the first /Interface/ have 'A' as their fifteenth. A
            // null Href, an Href without the substring, or one without a matching segment all give
            // true.
            get
            {
                //Controller on which readers are connected is not supporting sargent so we send a default value true to indicate that this capability is supported
                if (this.Href != null && this.Href.Contains("Sargent"))
                {
                    // Matches the literal /Interface/ followed by exactly sixteen letters, digits
                    // or underscores, ignoring case; a longer run still matches on its first
                    // sixteen characters.
                    const string pattern = @"/Interface/\w{16}"; //pattern to match Interface href
                    Match match = Regex.Match(this.Href, pattern, RegexOptions.IgnoreCase);

                    if (match.Success)
                    {
                        const int digitPositionInSCPVersion = 14;
                        // Removing the /Interface/ prefix leaves the sixteen characters, and index
                        // 14 is the fifteenth. For example, /Interface/0000000000000012 yields
                        // '1', so the property returns true.
                        var scpVersionOnInterface = match.Value.Replace("/Interface/", "")[digitPositionInSCPVersion];
                        const char invalidScpVersionValue = 'A';
                        // The comparison is case-sensitive, so a lowercase 'a' at that position
                        // still gives true.
                        return scpVersionOnInterface != invalidScpVersionValue;
                    }
                }
                return true;
            }
        }

        public string Description { get; set; }
        public string DeviceSerial { get; set; }
        public uint ExtendedGrantTime { get; set; }
        /// <summary>
        /// Not written to XML; InternalSetXmlData keeps the current value when loading.
        /// </summary>
        [XmlIgnore] public string FriendlyName { get; set; }
        public string Href { get; set; }
        public string InterfaceModuleName { get; set; }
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
        #region IDeviceDescriptor Members
        /// <summary>
        /// Excluded because XmlSerializer would otherwise treat this read/write property as data
        /// and call its getter, which serializes again, without end.
        /// </summary>
        [XmlIgnore]

        public string XmlData
        {
            get
            {
                // Produces a fresh XML string on every read.
                return this.Serialize();  // In this class this is actually a bit redundant, but it serves as an example
            }
            set
            {
                // A null value throws at Length, and an empty string changes nothing.
                if (value.Length > 0)
                {
                    //Robustness: Fix cases in CloudLink where XML tag does not match class name. Talrorix does not care about Xml data (yet).
                    try
                    {
                        InternalSetXmlData(value);
                    }
                    catch (InvalidOperationException ex) when (ex.Message.Contains("There is an error in XML"))
                    {
                        // Runs only when the exception message holds the serializer's XML error
                        // text. The alternate root tags are renamed to Output, the name set by
                        // XmlRoot, and the load is retried once; a second failure reaches the
                        // caller.
                        var valueCorrected = value.Replace("<CloudLinkOutput ", "<Output ").Replace("</CloudLinkOutput>", "</Output>");

                        InternalSetXmlData(valueCorrected);
                    }
                }
            }
        }

        private void InternalSetXmlData(string value)
        {
            // Parsing into a separate instance means a failure throws before any property of this
            // object changes.
            SMCOutputDescriptor smcInputDescriptor = SMCOutputDescriptor.Deserialize(value);
            if (smcInputDescriptor != null)
            {
                // Without this step, CopyTo would replace the current FriendlyName with the
                // default that deserialization leaves in it.
                smcInputDescriptor.FriendlyName = this.FriendlyName;
            }
            // A null result leaves this descriptor unchanged. CopyTo casts its target with as, so
            // it needs a target of this class; any other IOutput throws a NullReferenceException
            // at the first assignment.
            smcInputDescriptor?.CopyTo(uncastedTarget: this);
        }

        public string Serialize()
        {
            return XmlHelpers.SerializeToCompactXml<SMCOutputDescriptor>(this, false, false, false);
        }

        public static SMCOutputDescriptor Deserialize(string xml)
        {
            return XmlHelpers.Deserialize<SMCOutputDescriptor>(xml, false);
        }

        #endregion

        #endregion

        #region IDeviceUnderInterface, Members

        public AccessControlInterfaceType InterfaceType { get; set; }
        /// <summary>
        /// Visible only through IDeviceUnderInterface, where it returns InterfaceModuleUniqueId.
        /// </summary>
        string IDeviceUnderInterface.InterfaceUniqueId => this.InterfaceModuleUniqueId;

        #endregion

        public string FirmwareVersion { get; set; }
        public string SecurityProtocol { get; set; }
        public string IPAddress { get; set; }

        #region ICloneable Members
        public string Model { get; set; }
        public Type GetXmlType(AccessControlInterfaceType interfaceType)
        {
            return DeviceDescriptorCommon.GetOutputXmlType(interfaceType);
        }

        public IDevice BuildDeviceFromXml(string xml, Type deviceType)
        {
            return null;
        }

        public object Clone()
        {
            // CopyTo assigns every auto-property, FriendlyName included, so the clone matches this
            // descriptor field for field.
            SMCOutputDescriptor copy = new();
            this.CopyTo(uncastedTarget: copy);
            return copy;
        }

        #endregion

        #region IDeviceSpecificXMLFormatter Members

        // used on access units (controllers) with smc readers (as this is not part of the jaguar software) to display xml
        public void CopyTo(IOutput uncastedTarget)
        {
            (uncastedTarget as SMCOutputDescriptor).Description = this.Description;
            (uncastedTarget as SMCOutputDescriptor).DeviceSerial = this.DeviceSerial;
            (uncastedTarget as SMCOutputDescriptor).ExtendedGrantTime = this.ExtendedGrantTime;
            (uncastedTarget as SMCOutputDescriptor).FriendlyName = this.FriendlyName;
            (uncastedTarget as SMCOutputDescriptor).Href = this.Href;
            (uncastedTarget as SMCOutputDescriptor).InterfaceModuleGuid = this.InterfaceModuleGuid;
            (uncastedTarget as SMCOutputDescriptor).InterfaceModuleUniqueId = this.InterfaceModuleUniqueId;
            (uncastedTarget as SMCOutputDescriptor).InterfaceTypeId = this.InterfaceTypeId;
            (uncastedTarget as SMCOutputDescriptor).IsLicensed = this.IsLicensed;
            (uncastedTarget as SMCOutputDescriptor).Manufacturer = this.Manufacturer;
            (uncastedTarget as SMCOutputDescriptor).NormalGrantTime = this.NormalGrantTime;
            (uncastedTarget as SMCOutputDescriptor).NormallyOpen = this.NormallyOpen;
            (uncastedTarget as SMCOutputDescriptor).Promiscuous = this.Promiscuous;
            (uncastedTarget as SMCOutputDescriptor).SpecificXmlInfo = this.SpecificXmlInfo;
            (uncastedTarget as SMCOutputDescriptor).StateOnStartup = this.StateOnStartup;
            (uncastedTarget as SMCOutputDescriptor).FirmwareVersion = this.FirmwareVersion;
            (uncastedTarget as SMCOutputDescriptor).SecurityProtocol = this.SecurityProtocol;
            (uncastedTarget as SMCOutputDescriptor).IPAddress = this.IPAddress;
            (uncastedTarget as SMCOutputDescriptor).Model = this.Model;
            (uncastedTarget as SMCOutputDescriptor).InterfaceType = this.InterfaceType;
            (uncastedTarget as SMCOutputDescriptor).InterfaceModuleName = this.InterfaceModuleName;
        }

        public static SMCOutputDescriptor CreateFromOutputModel(string smcSerialNumber, SMCOutputModel outputModel)
        {
            // Starts from default values and takes its fields from
            // DeviceDescriptorCommon.FillOutputDescriptorFromModel, given the serial number and
            // the output model.
            SMCOutputDescriptor descriptor = new();
            DeviceDescriptorCommon.FillOutputDescriptorFromModel(smcSerialNumber, outputModel, descriptor);
            return descriptor;
        }

        public override string ToString()
        {
            // With a null Href, concatenation treats it as empty and the result is
            // "SMCOutputDescriptor : ".
            return "SMCOutputDescriptor : " + this.Href;
        }

        public XmlBusinessObjectBase GetOutputSpecificXml()
        {
            // Null or empty SpecificXmlInfo yields null without parsing. Otherwise the text is
            // deserialized as the output-specific XML type, and the as cast yields null for any
            // other result type.
            if (string.IsNullOrEmpty(this.SpecificXmlInfo))
            {
                return null;
            }
            return (XmlBusinessObjectBase.Deserialize(xml: this.SpecificXmlInfo,
                targetType: typeof(MercuryOutputSpecificXml))) as XmlBusinessObjectBase;
        }

        #endregion
    }
}
