using System.Collections.Generic;
using System.Xml.Serialization;

namespace TelroTo.Business.Model.Serialization.UpdateRequestList.V2
{
    /// <summary>
    /// Root element UpdateRequestList, tagged as format version 2 for the versioned serializer.
    /// </summary>
    [XmlRoot("UpdateRequestList")]
    [VersionedUpdateRequestListSerializable(Version = 2)]
    public class UpdateRequestList
    {
        [XmlArray(ElementName = "Items", IsNullable = false)]
        [XmlArrayItem(Type = typeof(UpdateRequest))]
        public List<UpdateRequest> Items { get; set; } = new List<UpdateRequest>();
    }
}
