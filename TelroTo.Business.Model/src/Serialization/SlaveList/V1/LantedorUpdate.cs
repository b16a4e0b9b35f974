using System.Xml.Serialization;

namespace TelroTo.Business.Model.Serialization.SlaveList.V1
{
    /// <summary>
    /// Serialized under the element name LantedorUpdate; renaming breaks stored files.
    /// </summary>
    [XmlType("LantedorUpdate")]
    public class LantedorUpdate : Update
    {
    }
}
