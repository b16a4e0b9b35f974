using System.Xml.Serialization;

namespace TelroTo.Business.Model.Serialization.UpdateRequestList.V1
{
    /// <summary>
    /// The extract step of an update request; it carries no values of its own.
    /// </summary>
    [XmlType("ExtractOperation")]
    public class ExtractOperation : Operation
    {
    }
}
