/*
 * Describes one reader as an XML-serializable object with root element Reader, following the same
 * load-and-copy pattern as the input and output descriptors. XmlData writes compact XML and loads
 * XML by deserializing a second instance and copying it in through the public CopyTo, keeping the
 * current FriendlyName. InterfaceEntityGuid, InterfaceName and InterfaceUniqueId are read-only
 * views of the stored interface-module properties, so only those stored properties are written to
 * XML and copied. Clone, CreateFromReaderModel and GetReaderSpecificXml build new objects from
 * this state without changing it.
 */
using System;
using System.Xml.Serialization;
using Lantedor.Sentinel.Common.Interfaces.DeviceExtension;
using Lantedor.AccessControl.Extensions.Interfaces;
using Lantedor.AccessControl.Extensions.Talrorix.Configuration;
using Lantedor.Synergis.Common.Config.Enumerations;

using Lantedor.Sentinel.Common.XmlBusinessObjects;
using Lantedor.Sentinel.Common.XmlBusinessObjects.Versioning;
using Lantedor.Synergis.Common.XmlBusinessObjects.InterfaceModule.Mercury;
using Lantedor.Sentinel.DeviceExtension.Talrorix;
using Lantedor.AccessControl.Extensions.Talrorix;
using Lantedor.AccessControl.Extensions.SMC.Protocol.Entities;
using Lantedor.Serialization;

namespace Lantedor.Sentinel.DeviceExtension.SMC
{
    /// <summary>
    /// SMC reader descriptor
    /// </summary>
    [Serializable]
    [XmlRoot("Reader")]
    public class SMCReaderDescriptor : IReader, ISMCReaderDescriptor {
        #region IDevice Members
        public string Description { get; set; }
        public string DeviceSerial { get; set; }
        [XmlIgnore] public string FriendlyName { get; set; }
        /// <summary>
        /// Read-only alias of FriendlyName, so it is left out of the XML and follows any change to
        /// FriendlyName.
        /// </summary>
        [XmlIgnore] public string PhysicalName => this.FriendlyName;

        /// <summary>
        /// Part of the XML and of every copy; CreateFromReaderModel passes its handleAsMixedMode
        /// flag to the shared fill helper.
        /// </summary>
        public bool HandleAccessDecisionsAsMixedMode { get; set; }
        public string Href { get; set; }
        public Guid? InterfaceModuleGuid { get; set; }
        public string InterfaceModuleUniqueId { get; set; }
        public string InterfaceTypeId { get; set; }
        public bool IsLicensed { get; set; }
        public string Manufacturer { get; set; }
        public string Model { get; set; }
        public string SpecificXmlInfo { get; set; }

        /// <summary>
        /// Gets the uniqueID (href)
        /// </summary>
        /// <value></value>
        [XmlIgnore]
        public string UniqueID => this.Href;

        #region IDeviceDescriptor Members

        /// <summary>
        /// Excluded because XmlSerializer would otherwise treat this read/write property as data
        /// and call its getter, which serializes again, without end.
        /// </summary>
        [XmlIgnore]
        public string XmlData {
            get => this.Serialize();   // In this class this is actually a bit redundent, but it serves as an example
            set {
                // A null value throws at Length, and an empty string leaves the descriptor
                // unchanged.
                if (value.Length > 0) {
                    //Robustness: Fix cases in CloudLink where XML tag does not match class name. Talrorix does not care about Xml data (yet).
                    try {
                        InternalSetXmlData(value);
                    } catch (InvalidOperationException ex) when (ex.Message.Contains("There is an error in XML")) {
                        // Reached only when the exception message holds the serializer's XML error
                        // text. The alternate root tags are renamed to Reader, the XmlRoot name,
                        // and the load is retried once; a second failure propagates.
                        var valueCorrected = value.Replace("<CloudLinkReader ", "<Reader ").Replace("</CloudLinkReader>", "</Reader>");

                        InternalSetXmlData(valueCorrected);
                    }
                }
            }
        }

        private void InternalSetXmlData(string value) {
            // Parsing into a separate instance means a failure throws before this object is
            // touched.
            SMCReaderDescriptor smcReaderDescriptor = SMCReaderDescriptor.Deserialize(value);
            if (smcReaderDescriptor != null) {
                // FriendlyName is not in the XML, so this keeps CopyTo from overwriting the
                // current name with the deserialized default.
                smcReaderDescriptor.FriendlyName = this.FriendlyName;
            }
            // CopyTo casts its target with as, so it needs a target of this class. A null
            // deserialization result skips the copy and leaves this object unchanged.
            smcReaderDescriptor?.CopyTo(uncastedTarget: this);
        }

        #endregion //IDeviceDescriptor Members

        #endregion //IDevice Members

        #region IReader members

        /// <summary>
        /// Gets the interface type.
        /// </summary>
        /// <value>The interface type.</value>
        public AccessControlInterfaceType InterfaceType { get; set; }

        /// <summary>
        /// Gets the controller entity GUID.
        /// </summary>
        /// <value>The interface entity GUID.</value>
        public Guid? InterfaceEntityGuid => this.InterfaceModuleGuid;

        /// <summary>
        /// Gets the name of the controller.
        /// </summary>
        public string InterfaceName => this.InterfaceModuleName;

        /// <summary>
        /// Gets the controller UID.
        /// </summary>
        /// <value>The interface unique id.</value>
        public string InterfaceUniqueId => this.InterfaceModuleUniqueId;

        /// <summary>
        /// Name of the Mercury controller
        /// </summary>
        public string InterfaceModuleName { get; set; }

        #endregion //Talrorix.IReader members

        #region ISMCReaderDescriptor Members

        public string FirmwareVersion { get; set; }
        public string SecurityProtocol { get; set; }

        public string IPAddress { get; set; }

        #endregion //ISMCReaderDescriptor Members

        #region IDeviceSpecificXMLFormatter Members

        public IDevice BuildDeviceFromXml(string xml, Type deviceType)
        {
            return null;
        }

        #endregion //IDeviceSpecificXMLFormatter Members

        #region ICloneable Members

        public object Clone()
        {
            // CopyTo assigns all seventeen auto-properties, so the clone matches this descriptor
            // field for field.
            SMCReaderDescriptor copy = new();
            this.CopyTo(uncastedTarget: copy);
            return copy;
        }

        #endregion //ICloneable Members

        #region IXmlBusinessObject Members
        public void CopyTo(IReader uncastedTarget)
        {
            (uncastedTarget as SMCReaderDescriptor).Description = this.Description;
            (uncastedTarget as SMCReaderDescriptor).DeviceSerial = this.DeviceSerial;
            (uncastedTarget as SMCReaderDescriptor).FriendlyName = this.FriendlyName;
            (uncastedTarget as SMCReaderDescriptor).HandleAccessDecisionsAsMixedMode = this.HandleAccessDecisionsAsMixedMode;
            (uncastedTarget as SMCReaderDescriptor).Href = this.Href;
            (uncastedTarget as SMCReaderDescriptor).InterfaceModuleGuid = this.InterfaceModuleGuid;
            (uncastedTarget as SMCReaderDescriptor).InterfaceModuleUniqueId = this.InterfaceModuleUniqueId;
            (uncastedTarget as SMCReaderDescriptor).InterfaceTypeId = this.InterfaceTypeId;
            (uncastedTarget as SMCReaderDescriptor).IsLicensed = this.IsLicensed;
            (uncastedTarget as SMCReaderDescriptor).Manufacturer = this.Manufacturer;
            (uncastedTarget as SMCReaderDescriptor).SpecificXmlInfo = this.SpecificXmlInfo;
            (uncastedTarget as SMCReaderDescriptor).SecurityProtocol = this.SecurityProtocol;
            (uncastedTarget as SMCReaderDescriptor).IPAddress = this.IPAddress;
            (uncastedTarget as SMCReaderDescriptor).FirmwareVersion = this.FirmwareVersion;
            (uncastedTarget as SMCReaderDescriptor).Model = this.Model;
            (uncastedTarget as SMCReaderDescriptor).InterfaceType = this.InterfaceType;
            (uncastedTarget as SMCReaderDescriptor).InterfaceModuleName = this.InterfaceModuleName;
        }

        public XmlBusinessObjectBase GetReaderSpecificXml()
        {
            // Null or empty SpecificXmlInfo yields null without parsing. Otherwise the text is
            // deserialized as the reader-specific XML type, and the as cast yields null for any
            // other result type.
            if (string.IsNullOrEmpty(this.SpecificXmlInfo))
            {
                return null;
            }
            return (XmlBusinessObjectBase.Deserialize(xml: this.SpecificXmlInfo,
                targetType: typeof(MercuryReaderSpecificXml))) as XmlBusinessObjectBase;
        }
        #endregion

        #region IDeviceSpecificXMLFormatter Members
        public Type GetXmlType(AccessControlInterfaceType interfaceType)
        {
            // The returned type depends only on the interface type passed in, not on this
            // descriptor's state.
            return DeviceDescriptorCommon.GetReaderXmlType(interfaceType);
        }

        #endregion
        #region IReader Members

        /// <summary>
        /// Accepts every output as the preferred door lock, whatever the output and the
        /// card-in/card-out context.
        /// </summary>
        public bool IsPreferredDoorLock(IOutput doorLockDescriptor, bool isCardInCardOutContext) => true;

        #endregion

        public static SMCReaderDescriptor CreateFromReaderModel(string smcSerialNumber, SMCReaderModel readerModel, bool handleAsMixedMode)
        {
            // Starts from default values and takes its fields from
            // DeviceDescriptorCommon.FillReaderDescriptorFromModel, given the serial number, the
            // reader model and the mixed-mode flag.
            SMCReaderDescriptor descriptor = new();
            DeviceDescriptorCommon.FillReaderDescriptorFromModel(smcSerialNumber, readerModel, descriptor, handleAsMixedMode);
            return descriptor;
        } 
        /// <summary>
        /// XML-ignored members and get-only properties such as UniqueID and InterfaceName do not
        /// appear in the output.
        /// </summary>
        public string Serialize()
        {
            return XmlHelpers.SerializeToCompactXml<SMCReaderDescriptor>(this, false, false, false);
        }

        public static SMCReaderDescriptor Deserialize(string xml)
        {
            // Returns a separate instance; the XmlData setter uses it and then copies the result
            // into an existing descriptor.
            return XmlHelpers.Deserialize<SMCReaderDescriptor>(xml, false);
        }
    }
}
