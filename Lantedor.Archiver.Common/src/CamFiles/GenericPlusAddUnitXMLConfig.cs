/*
 * Maps a unit configuration XML document with root GenericPlusAddUnitXMLConfig onto an object
 * through XmlSerializer, and the constructor supplies defaults for any element the document omits.
 * Three Guid values are Guid properties that XmlSerializer ignores. Paired Serialize properties
 * carry them in the XML as strings, formatting them in the braced "B" form on write and parsing
 * them with new Guid on read. Elements not mapped here are preserved in Any.
 */
namespace Lantedor.Archiver.Common.CamFiles
{
    using System;
    using System.ComponentModel;
    using System.Xml;
    using System.Xml.Serialization;
    using Lantedor.Serialization;

    [XmlBackwardCompatibilityCheck]
    [XmlRoot("GenericPlusAddUnitXMLConfig")]
    public class GenericPlusAddUnitXMLConfig
    {
        /// <summary>
        /// XmlSerializer runs this before reading, so an absent ControlPort stays 1024, an absent
        /// License stays 22 and an absent TempAlarmThreshold stays 60. Manufacturer, UnitGuid and
        /// GuidScheme are not set here and keep their type defaults.
        /// </summary>
        public GenericPlusAddUnitXMLConfig()
        {
            DriverGuid = Guid.Empty;
            DriverName = string.Empty;
            ModelName = string.Empty;
            ServiceUri = string.Empty;
            DynamicEncodersActivated = 2;
            CodecMode = string.Empty;
            SupportsHttps = false;
            ControlPort = 1024;
            License = 22;
            UnitName = string.Empty;
            Path = string.Empty;
            StreamUris = string.Empty;
            LinkedDeviceId = string.Empty;
            AssumeDatesAsLocal = false;
            FirmwareUpgradeSupported = false;
            Codec = string.Empty;
            PtzProtocolId = 0;
            PingUri = string.Empty;
            ForceKnownGuids = false;
            IsTemperatureAlarmEnabled = false;
            TemperatureAlarmThreshold = 60;
            HostedDriverGuid = Guid.Empty;
        }

        [XmlIgnore]
        public Guid DriverGuid { get; set; }

        /// <summary>
        /// Writes DriverGuid as hyphenated hex in braces. On read, new Guid also accepts the other
        /// standard Guid text forms, and text that is not a Guid throws FormatException, which
        /// fails deserialization.
        /// </summary>
        [XmlElement("DriverGuid")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string DriverGuidSerialize
        {
            get { return DriverGuid.ToString("B"); }
            set { DriverGuid = new Guid(value); }
        }

        [XmlElement("DriverName")]
        public string DriverName { get; set; }

        [XmlElement("ModelName")]
        public string ModelName { get; set; }

        [XmlElement("Manufacturer")]
        public string Manufacturer { get; set; }

        [XmlIgnore]
        public Guid UnitGuid { get; set; }

        [XmlElement("UnitGuid")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string UnitGuidSerialize
        {
            get { return UnitGuid.ToString("B"); }
            set { UnitGuid = new Guid(value); }
        }

        [XmlElement("ServiceUri")]
        public string ServiceUri { get; set; }

        /// <summary>
        /// Numeric elements are read as int or uint, so License rejects negative values while
        /// ControlPort and the other int members accept them.
        /// </summary>
        [XmlElement("DynamicEncodersActivated")]
        public int DynamicEncodersActivated { get; set; }

        [XmlElement("CodecMode")]
        public string CodecMode { get; set; }

        [XmlElement("SupportsHttps")]
        public bool SupportsHttps { get; set; }

        [XmlElement("GuidScheme")]
        public string GuidScheme { get; set; }

        [XmlElement("ControlPort")]
        public int ControlPort { get; set; }

        [XmlElement("License")]
        public uint License { get; set; }

        [XmlElement("UnitName")]
        public string UnitName { get; set; }

        [XmlElement("Path")]
        public string Path { get; set; }

        [XmlElement("StreamUris")]
        public string StreamUris { get; set; }

        [XmlElement("LinkedDeviceId")]
        public string LinkedDeviceId { get; set; }

        [XmlElement("AssumeDatesAsLocal")]
        public bool AssumeDatesAsLocal { get; set; }

        [XmlElement("FirmwareUpgradeSupported")]
        public bool FirmwareUpgradeSupported { get; set; }

        [XmlElement("Codec")]
        public string Codec { get; set; }

        [XmlElement("TempAlarmEnabled")]
        public bool IsTemperatureAlarmEnabled { get; set; }

        [XmlElement("PtzProtocolId")]
        public int PtzProtocolId { get; set; }

        [XmlElement("TempAlarmThreshold")]
        public int TemperatureAlarmThreshold { get; set; }

        [XmlElement("PingUri")]
        public string PingUri { get; set; }

        [XmlElement("ForceKnownGuids")]
        public bool ForceKnownGuids { get; set; }

        /// <summary>
        /// Also round-tripped through a string property, HostedDriverGuidSerialize, so it follows
        /// the same format and failure rules as DriverGuid.
        /// </summary>
        [XmlIgnore]
        public Guid HostedDriverGuid { get; set; }

        [XmlElement("HostedDriverGuid")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string HostedDriverGuidSerialize
        {
            get { return HostedDriverGuid.ToString("B"); }
            set { HostedDriverGuid = new Guid(value); }
        }

        [XmlAnyElement]
        public XmlElement[] Any { get; set; }
    }
}
