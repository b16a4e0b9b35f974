/*
 * Maps a unit description XML document whose root element is AddJpegUnitXMLConfig onto one flat
 * object through XmlSerializer. The object holds product text, URL and port lists for each stream
 * type, numeric options and flags. Two yes/no settings are stored as int elements and exposed
 * through bool wrapper properties, and unmatched elements are kept in Compatibility. There is no
 * constructor, so missing strings stay null and missing numbers stay 0.
 */
namespace Lantedor.Archiver.Common.CamFiles
{
    using System;
    using System.ComponentModel;
    using System.Xml;
    using System.Xml.Serialization;

    /// <summary>
    /// Only the XmlRoot name has to match the document; a root element with any other name makes
    /// Deserialize throw InvalidOperationException.
    /// </summary>
    [XmlRoot("AddJpegUnitXMLConfig")]
    public class AddGenericUnitXmlConfig
    {
        [XmlElement("Manufacturer")]
        public string MANUFACTURER { get; set; }

        [XmlElement("ProductType")]
        public string PRODUCTTYPE { get; set; }

        [XmlElement("ProductDescription")]
        public string PRODUCTDESCRIPTION { get; set; }

        [XmlElement("ConfigURL")]
        public string CONFIGURL { get; set; }

        [XmlElement("PingURL")]
        public string PINGURL { get; set; }

        /// <summary>
        /// The uint members are parsed as unsigned, so a negative or non-numeric value in any of
        /// them makes XmlSerializer reject the whole document.
        /// </summary>
        [XmlElement("InputNumber")]
        public uint INPUTNUMBER { get; set; }

        [XmlElement("JpegURLs")]
        public string JPEGURLS { get; set; }

        [XmlElement("MjpegURLs")]
        public string MJPEGURLS { get; set; }

        [XmlElement("MjpegPorts")]
        public string MJPEGPORTS { get; set; }

        [XmlElement("MjpegBoundary")]
        public string MJPEGBOUNDARY { get; set; }

        [XmlElement("PTZProtocolID")]
        public uint PTZPROTOCOLID { get; set; }

        /// <summary>
        /// Hidden from IntelliSense. XmlSerializer reads and writes this int, and EXTERNALBROWSER
        /// maps any nonzero value to true and writes back 1 or 0.
        /// </summary>
        [XmlElement("ExternalBrowser")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int EXTERNALBROWSERSerializable { get; set; }

        [XmlIgnore]
        public bool EXTERNALBROWSER
        {
            get { return (EXTERNALBROWSERSerializable != 0); }
            set { EXTERNALBROWSERSerializable = value ? 1 : 0; }
        }

        /// <summary>
        /// Follows the same int-backed pattern as ExternalBrowser. An XML value of 2 reads as true
        /// through REDUNDANTARCHIVING but stays 2 when written out again, unless the value goes
        /// through that setter.
        /// </summary>
        [XmlElement("RedundantArchiving")]
        [EditorBrowsable( EditorBrowsableState.Never)]
        public int REDUNDANTARCHIVINGSerializable { get; set; }

        [XmlIgnore]
        public bool REDUNDANTARCHIVING
        {
            get { return (REDUNDANTARCHIVINGSerializable != 0); }
            set { REDUNDANTARCHIVINGSerializable = value ? 1 : 0; }
        }

        [XmlElement("MjpegRTSPURLs")]
        public string MJPEG_RTSPURLS { get; set; }

        [XmlElement("MjpegRTSPPorts")]
        public string MJPEG_RTSPPORTS { get; set; }

        [XmlElement("MjpegConnectionType")]
        public uint MJPEG_SUPPORTEDCONNECTIONTYPE { get; set; }

        [XmlElement("MjpegMotionDetection")]
        public uint MJPEG_MOTIONDETECTIONSUPPORTED { get; set; }

        [XmlElement("Mpeg4RTSPURLs")]
        public string MPEG4_RTSPURLS { get; set; }

        [XmlElement("Mpeg4RTSPPorts")]
        public string MPEG4_RTSPPORTS { get; set; }

        [XmlElement("Mpeg4ConnectionType")]
        public uint MPEG4_SUPPORTEDCONNECTIONTYPE { get; set; }

        [XmlElement("Mpeg4MotionDetection")]
        public uint MPEG4_MOTIONDETECTIONSUPPORTED { get; set; }

        [XmlElement("H264RTSPURLs")]
        public string H264_RTSPURLS { get; set; }

        [XmlElement("H264RTSPPorts")]
        public string H264_RTSPPORTS { get; set; }

        [XmlElement("H264ConnectionType")]
        public uint H264_SUPPORTEDCONNECTIONTYPE { get; set; }

        [XmlElement("H264MotionDetection")]
        public uint H264_MOTIONDETECTIONSUPPORTED { get; set; }

        [XmlElement("RTSPKeepAliveTimer")]
        public uint RTSPKEEPALIVETIMER { get; set; }

        [XmlElement("RTCPKeepAliveTimer")]
        public uint RTCPKEEPALIVETIMER { get; set; }

        [XmlElement("Flags")]
        public uint FLAGS { get; set; }

        [XmlAnyElement]
        public XmlElement[] Compatibility { get; set; }
    }
}
