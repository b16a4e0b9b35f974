using System.Xml.Serialization;

namespace TelroTo.Business.Model.Serialization.SlaveList.V1
{
    /// <summary>
    /// Serialized under the element name LantedorProduct; renaming breaks stored files.
    /// </summary>
    [XmlType("LantedorProduct")]
    public class LantedorProduct : Product
    {
    }
}
