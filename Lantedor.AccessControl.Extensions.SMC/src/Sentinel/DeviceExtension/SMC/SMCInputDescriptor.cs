/*
 * Describes one input point as an XML-serializable object whose root element is named Input.
 * XmlData turns its auto-properties into compact XML through Serialize. Loading XML deserializes a
 * second instance and copies every field into this one with CopyTo, while the XML-ignored
 * FriendlyName keeps its current value. Clone uses the same CopyTo, CreateFromInputModel fills a
 * new instance through the shared DeviceDescriptorCommon helper, and GetInputSpecificXml turns the
 * raw SpecificXmlInfo string back into a typed object.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using Lantedor.Sentinel.Common.Interfaces.DeviceExtension;
using Lantedor.AccessControl.Extensions.Interfaces;
using Lantedor.Synergis.Common.Config.Enumerations;
using Lantedor.Sentinel.Common.XmlBusinessObjects;
using Lantedor.Synergis.Common.XmlBusinessObjects.InterfaceModule.Mercury;
using Lantedor.AccessControl.Utils.Extensions;
using Lantedor.AccessControl.Extensions.Talrorix.Configuration;
using Lantedor.Sentinel.DeviceExtension.Talrorix;
using System.ComponentModel.Design.Serialization;
using Lantedor.SentinelCloud.ITdev.Configuration.IO;
using Lantedor.Synergis.Common.Utils;
using Lantedor.Synergis.Common.Config.Data;
using Lantedor.Synergis.Common;
using Lantedor.Sentinel.Common.XmlBusinessObjects.Versioning;
using Lantedor.AccessControl.Extensions.Talrorix;
using Lantedor.Helpers;
using Lantedor.Serialization;

namespace Lantedor.Sentinel.DeviceExtension.SMC
{
    /// <summary>
    /// SMC input descriptor
    /// </summary>
    [Serializable()]
    [XmlRootAttribute("Input")]
    public class SMCInputDescriptor : IInput, ISMCInputDescriptor, IDeviceUnderInterface, IPointable
    {
        #region Properties

        public bool CanChangeNONC { get; set; }

        /// <summary>
        /// This and CanDetectForceDoor below are get-only and XML-ignored, so they are neither
        /// written to XML nor copied; every instance reports true.
        /// </summary>
        [XmlIgnore]
        public bool CanDetectDoorOpenTooLong { get => true; }

        [XmlIgnore]
        public bool CanDetectForceDoor { get => true; }

        public string Description { get; set; }

        public string DeviceSerial { get; set; }

        /// <summary>
        /// Excluded from XML, so a freshly deserialized instance leaves it at its default;
        /// InternalSetXmlData carries the current value across instead.
        /// </summary>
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

        /// <summary>
        /// Href of the input to uniquely Identify the input
        /// Actually has three uses - physically unique, logically unique and sortable
        /// This is used to meet the jaguar standard of "Unique ID" so we can reuse jaguar UI
        /// This would not be a problem if Jaguar had used GUIDs instead of this overloaded string
        /// </summary>
        [XmlIgnore]
        public string UniqueID
        {
            get
            {
                return this.Href;
            }
        }

        /// <summary>
        /// Excluded because XmlSerializer would otherwise treat this read/write property as data
        /// and call its getter, which calls Serialize again, recursing without end.
        /// </summary>
        [XmlIgnore]

        public string XmlData
        {
            get
            {
                // Builds a new XML string on every read, reflecting the property values at that
                // moment.
                return this.Serialize();  // In this class this is actually a bit redundant, but it serves as an example
            }
            set
            {
                // A null value throws at Length, and an empty string leaves every property
                // unchanged.
                if (value.Length > 0)
                {
                    //Robustness: Fix cases in CloudLink where XML tag does not match class name. Talrorix does not care about Xml data (yet).
                    try
                    {
                        InternalSetXmlData(value);
                    }
                    catch (InvalidOperationException ex) when (ex.Message.Contains("There is an error in XML"))
                    {
                        // Reached only when the exception message holds the serializer's XML error
                        // text. The alternate root tags are renamed to Input, the name set by
                        // XmlRoot, and the load is tried once more, so a second failure propagates
                        // to the caller. The opening tag is matched together with a trailing
                        // space, so only an opening tag followed by a space is renamed.
                        var valueCorrected = value.Replace("<CloudLinkInput ", "<Input ").Replace("</CloudLinkInput>", "</Input>");

                        InternalSetXmlData(valueCorrected);
                    }
                }
            }
        }

        private void InternalSetXmlData(string value)
        {
            // Parsing into a separate instance means a malformed string throws before any property
            // of this object has changed.
            SMCInputDescriptor smcInputDescriptor = SMCInputDescriptor.Deserialize(value);
            if (smcInputDescriptor != null)
            {
                // FriendlyName is not in the XML, so without this step CopyTo would overwrite the
                // current name with the deserialized default.
                smcInputDescriptor.FriendlyName = this.FriendlyName;
            }
            // If deserialization yields null, nothing is copied and this descriptor stays as it
            // was.
            smcInputDescriptor?.CopyTo(target: this);
        }

        public string Serialize()
        {
            return XmlHelpers.SerializeToCompactXml<SMCInputDescriptor>(this, false, false, false);
        }

        public static SMCInputDescriptor Deserialize(string xml)
        {
            return XmlHelpers.Deserialize<SMCInputDescriptor>(xml, false);
        }

        #endregion

        #region IDeviceUnderInterface & ISMCDeviceDescriptor Members

        public AccessControlInterfaceType InterfaceType { get; set; }
        /// <summary>
        /// Visible only through IDeviceUnderInterface, where it returns InterfaceModuleUniqueId.
        /// </summary>
        string IDeviceUnderInterface.InterfaceUniqueId => this.InterfaceModuleUniqueId;
        public string InterfaceModuleName { get; set; }
        public string InterfaceName { get; set; }

        public IDevice BuildDeviceFromXml(string xml, Type deviceType)
        {
            return null;
        }

        #endregion

        #region ICloneable Members

        public object Clone()
        {
            // The copy receives every auto-property through CopyTo, FriendlyName included; all of
            // them are strings, Booleans, enums or nullable GUIDs.
            SMCInputDescriptor copy = new();
            this.CopyTo(target: copy);
            return copy;
        }
        #endregion

        #region IDeviceSpecificXMLFormatter Members

        // used on access units (controllers) with SMC_readers (as this is not part of the jaguar software) to display xml
        public XmlBusinessObjectBase GetInputSpecificXml()
        {
            // Null or empty SpecificXmlInfo yields null without parsing. Otherwise the text is
            // deserialized as the input-specific XML type, and the as cast yields null if the
            // result is not an XmlBusinessObjectBase.
            if (string.IsNullOrEmpty(this.SpecificXmlInfo))
            {
                return null;
            }
            return (XmlBusinessObjectBase.Deserialize(xml: this.SpecificXmlInfo,
                targetType: typeof(MercuryInputSpecificXml))) as XmlBusinessObjectBase;
        }

        public Type GetXmlType(AccessControlInterfaceType interfaceType)
        {
            return DeviceDescriptorCommon.GetInputXmlType(interfaceType);
        }
        #endregion

        #region IXmlBusinessObject -- not implemented
        /// <summary>
        /// Assigns every auto-property of this descriptor to the target. A property added to the
        /// class must also be added here, or Clone and the XmlData setter will not carry it.
        /// </summary>
        private void CopyTo(SMCInputDescriptor target)
        {
            // InterfaceName is assigned here as well, so copies and reloaded descriptors take its
            // value from the source.
            target.CanChangeNONC = this.CanChangeNONC;
            target.Description = this.Description;
            target.DeviceSerial = this.DeviceSerial;
            target.FriendlyName = this.FriendlyName;
            target.Href = this.Href;
            target.InterfaceModuleGuid = this.InterfaceModuleGuid;
            target.InterfaceModuleUniqueId = this.InterfaceModuleUniqueId;
            target.InterfaceTypeId = this.InterfaceTypeId;
            target.IsCustomContactType = this.IsCustomContactType;
            target.IsLicensed = this.IsLicensed;
            target.Manufacturer = this.Manufacturer;
            target.NormallyOpen = this.NormallyOpen;
            target.SpecificXmlInfo = this.SpecificXmlInfo;
            target.Supervised = this.Supervised;
            target.SupervisedCapability = this.SupervisedCapability;
            target.SecurityProtocol = this.SecurityProtocol;
            target.IPAddress = this.IPAddress;
            target.FirmwareVersion = this.FirmwareVersion;
            target.Model = this.Model;
            target.InterfaceType = this.InterfaceType;
            target.InterfaceModuleName = this.InterfaceModuleName;
            target.InterfaceName = this.InterfaceName;
        }

        #endregion

        public static SMCInputDescriptor CreateFromInputModel(string smcSerialNumber, SMCInputModel inputModel)
        {
            // Starts from default values and takes its fields from
            // DeviceDescriptorCommon.FillInputDescriptorFromModel, given the serial number and the
            // input model.
            SMCInputDescriptor descriptor = new();
            DeviceDescriptorCommon.FillInputDescriptorFromModel(smcSerialNumber, inputModel, descriptor);
            return descriptor;
        }
    }
}
