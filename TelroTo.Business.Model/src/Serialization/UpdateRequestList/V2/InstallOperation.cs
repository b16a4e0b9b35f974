using System.Xml.Serialization;

namespace TelroTo.Business.Model.Serialization.UpdateRequestList.V2
{
    /// <summary>
    /// The install step of an update request; it carries no values of its own.
    /// </summary>
    [XmlType("InstallOperation")]
    public class InstallOperation : Operation
    {
    }
}
