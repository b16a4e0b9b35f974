/*
 * Holds one archiver's id for XML exchange. XmlAnyElement collects unknown elements, and
 * conversion to and from XML goes through the shared SerializationHelper.
 */
using System;

using System.Xml.Serialization;

using C = Lantedor.Serialization;

namespace Lantedor.UnitAssistant.Enrollment.Interface.Xml
{
    [XmlRoot("ArchiverInfo")]
    [Serializable]
    public class ArchiverInfo 
    {
        /// <summary>
        /// Starts as Guid.Empty until an Id is assigned or read.
        /// </summary>
        [XmlElement("Id")]
        public Guid Id { get; set; } = Guid.Empty;

        ///<summary>
        /// Backwards compatibility nodes/blobs that might appear after everything, then these -> false elements.
        ///</summary>
        [XmlAnyElement]
        public System.Xml.XmlElement[] Compatibility { get; set; }

        public static ArchiverInfo Deserialize(string xml)
        {
            return C.SerializationHelper.Deserialize<ArchiverInfo>(xml);
        }

        /// <summary>
        /// Output is compact unless indent is true.
        /// </summary>
        public string Serialize(bool indent = false)
        {
            return C.SerializationHelper.SerializeToCompactXml(this, typeof(ArchiverInfo), indent);
        }
    }
}
