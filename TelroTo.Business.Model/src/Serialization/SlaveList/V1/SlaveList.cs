using System.Collections.Generic;
using System.Xml.Serialization;

namespace TelroTo.Business.Model.Serialization.SlaveList.V1
{
    /// <summary>
    /// Root element SlaveList, tagged as format version 1 for the versioned serializer.
    /// </summary>
    [XmlRoot("SlaveList")]
    [VersionedSlaveListSerializable(Version = 1)]
    public class SlaveList
    {
        /// <summary>
        /// Initialized empty so a new list serializes an Items element instead of omitting it.
        /// </summary>
        [XmlArray(ElementName = "Items", IsNullable = false)]
        [XmlArrayItem(Type = typeof(Slave))]
        public List<Slave> Items { get; set; } = new List<Slave>();
    }
}
