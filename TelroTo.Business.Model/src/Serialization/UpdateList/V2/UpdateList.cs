using System.Collections.Generic;
using System.Xml.Serialization;

namespace TelroTo.Business.Model.Serialization.UpdateList.V2
{
    /// <summary>
    /// Root element UpdateList (UpdateList.xml), tagged as format version 2 for the versioned
    /// serializer.
    /// </summary>
    [XmlRoot("UpdateList")]
    [VersionedUpdateListSerializable(Version = 2)]
    public class UpdateList
    {
        [XmlArray(ElementName = "Items", IsNullable = false)]
        [XmlArrayItem(Type = typeof(LantedorUpdate))]
        [XmlArrayItem(Type = typeof(MicrosoftUpdate))]
        [XmlArrayItem(Type = typeof(WindowsUpdate))]
        [XmlArrayItem(Type = typeof(GenericUpdate))]
        public List<Update> Items { get; set; } = new List<Update>();
    }
}
