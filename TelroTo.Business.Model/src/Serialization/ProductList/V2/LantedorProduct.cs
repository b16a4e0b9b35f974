using System.Xml.Serialization;

namespace TelroTo.Business.Model.Serialization.ProductList.V2
{
    /// <summary>
    /// Serialized under the element name LantedorProduct.
    /// </summary>
    [XmlType("LantedorProduct")]
    public class LantedorProduct : Product
    {
    }
}
