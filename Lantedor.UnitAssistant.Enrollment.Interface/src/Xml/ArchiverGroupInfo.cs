using System;

using System.Xml.Serialization;


using C = Lantedor.Serialization;

namespace Lantedor.UnitAssistant.Enrollment.Interface.Xml
{
    /// <summary>
    /// This is the contents of a specific archiver's available attribute xml (returned via GetAvailableArchivers())
    /// </summary>
    [XmlRoot("ArchiverGroupInfo")]
    [Serializable]
    public class ArchiverGroupInfo 
    {
        /// <summary>
        /// The element names set here and in the XmlRoot attribute are the wire format, so renaming
        /// any of them breaks XML that has already been stored or sent.
        /// </summary>
        [XmlElement("Id")]
        public string Id { get; set; } = string.Empty;

        /// <summary>
        /// The sortable (for this archiver group and for the secondary version's group if any) list of GUIDs
        /// </summary>
        [XmlElement("Archivers", IsNullable = true)]
        public Guid[] ArchiverIds { get; set; }

        ///<summary>
        /// Backwards compatibility nodes/blobs that might appear after everything, then these -> false elements.
        ///</summary>
        [XmlAnyElement]
        public System.Xml.XmlElement[] Compatibility { get; set; }

        /// <summary>
        /// Parsing goes through the shared serialization helper, and this is the counterpart of
        /// Serialize.
        /// </summary>
        public static ArchiverGroupInfo Deserialize(string xml)
        {
            return C.SerializationHelper.Deserialize<ArchiverGroupInfo>(xml);
        }

        /// <summary>
        /// Indenting is off by default, so output is compact unless a caller asks for indent.
        /// </summary>
        public string Serialize(bool indent = false)
        {
            return C.SerializationHelper.SerializeToCompactXml(this, typeof(ArchiverGroupInfo), indent);
        }
    }
}
