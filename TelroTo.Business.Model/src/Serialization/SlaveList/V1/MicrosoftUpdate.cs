using System.Xml.Serialization;

namespace TelroTo.Business.Model.Serialization.SlaveList.V1
{
    /// <summary>
    /// Serialized under the element name MicrosoftUpdate; WindowsUpdate derives from it.
    /// </summary>
    [XmlType("MicrosoftUpdate")]
    public class MicrosoftUpdate : Update
    {
    }
}
