using System.Collections.Generic;
using System.Xml.Serialization;

namespace TelroTo.Business.Model.Serialization.UpdateList.V1
{
    /// <summary>
    /// Root element UpdateList (UpdateList.xml), tagged as format version 1 for the versioned
    /// serializer.
    /// </summary>
    [XmlRoot("UpdateList")]
    [VersionedUpdateListSerializable(Version = 1)]
    public class UpdateList
    {
        [XmlArray(ElementName = "Items", IsNullable = false)]
        [XmlArrayItem(Type = typeof(LantedorUpdate))]
        [XmlArrayItem(Type = typeof(MicrosoftUpdate))]
        [XmlArrayItem(Type = typeof(WindowsUpdate))]
        public List<Update> Items { get; set; } = new List<Update>();
    }
}
