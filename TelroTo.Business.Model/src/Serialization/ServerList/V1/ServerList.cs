/*
 * Version 1 root of the server list, holding Server elements inside an Items wrapper, omitted when
 * null.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace TelroTo.Business.Model.Serialization.ServerList.V1
{
    [XmlRoot("ServerList")]
    [VersionedServerListSerializable(Version = 1)]
    public class ServerList
    {
        [XmlArray(ElementName = "Items", IsNullable = false)]
        [XmlArrayItem(Type = typeof(Server))]
        public List<Server> Items { get; set; }
    }
}
