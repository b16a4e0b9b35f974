using System;

namespace TelroTo.Common.Xml.Serializers.Attributes
{
    /// <summary>
    /// Serializable type attribute base class used to mark an object in an object chain. 
    /// These attributes will mark the objects as serializable. 
    /// </summary>
    public class VersionedSerializableAttribute : Attribute
    {
        /// <summary>
        /// The serialization version property
        /// </summary>
        public int Version { get; set; }
    }
}
