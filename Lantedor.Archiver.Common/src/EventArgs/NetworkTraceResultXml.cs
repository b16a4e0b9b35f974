using System.ComponentModel;
using System.Xml.Serialization;

using Lantedor.Sentinel.Common.XmlBusinessObjects;

namespace Lantedor.Archiver.Common.EventArgs
{
    /// <summary>
    /// Xml dedicated to serialization and deserialization of <see cref="NetworkTraceResult" />.
    /// </summary>
    [XmlRoot("CaptureStatus")]
    [System.Runtime.Serialization.DataContract]
    public class NetworkTraceResultXml
    {
        /// <summary>
        /// Tag text used to wrap the values for the detail strings, producing the same form as the
        /// XML elements.
        /// </summary>
        const string DumpFileBeginSeparator = "<DumpFile>";
        const string DumpFileEndSeparator = "</DumpFile>";
        const string StatusCodeBeginSeparator = "<StatusCode>";
        const string StatusCodeEndSeparator = "</StatusCode>";

        /// <summary>
        /// Report Status Code.
        /// </summary>
        [XmlElement("StatusCode")]
        [System.Runtime.Serialization.DataMember]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int StatusCode { get; set; }

        /// <summary>
        /// Path to the captured dump file.
        /// </summary>
        [XmlElement("DumpFile")]
        [System.Runtime.Serialization.DataMember]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string DumpFile { get; set; }

        /// <summary>
        /// Returns <see cref="DumpFile" /> with a prefix and post fix.
        /// </summary>
        [XmlIgnore]
        public string DumpFileDetail
        {
            get { return DetailsDumpFile(DumpFile); }
        }

        /// <summary>
        /// Returns <see cref="StatusCode" /> with a prefix and post fix.
        /// </summary>
        [XmlIgnore]
        public string StatusCodeDetail
        {
            // StatusCode is turned into text for the call, but the result is built from the
            // property itself.
            get { return DetailsStatusCode(System.Convert.ToString(StatusCode)); }
        }

        /// <summary>
        /// Contains node not compatible with this assembly but sent by the unit.
        /// </summary>
        [XmlAnyElement]
        public System.Xml.XmlElement[] Compatibility { get; set; }

        /// <summary>
        /// Create an instance of <see cref="NetworkTraceResultXml" />.
        /// </summary>
        public static NetworkTraceResultXml Deserialize(string s)
        {
            // The last argument is passed as false; unknown elements land in Compatibility through
            // XmlAnyElement instead of being dropped.
            return (NetworkTraceResultXml)XmlBusinessObjectBase.Deserialize(s, typeof(NetworkTraceResultXml), false);
        }

        /// <summary>
        /// Returns <see cref="DumpFile" /> with a prefix and post fix.
        /// </summary>
        public string DetailsDumpFile(string result)
        {
            // Example: DumpFile "c:\cap.pcap" gives "<DumpFile>c:\cap.pcap</DumpFile>"; a null
            // DumpFile gives "<DumpFile></DumpFile>".
            return DumpFileBeginSeparator + DumpFile + DumpFileEndSeparator;
        }

        /// <summary>
        /// Returns <see cref="StatusCode" /> with a prefix and post fix.
        /// </summary>
        public string DetailsStatusCode(string result)
        {
            // Example: StatusCode 0 gives "<StatusCode>0</StatusCode>".
            return StatusCodeBeginSeparator + StatusCode + StatusCodeEndSeparator;
        }
    }
}
