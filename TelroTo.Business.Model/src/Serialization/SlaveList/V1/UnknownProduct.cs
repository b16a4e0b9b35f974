using System.Xml.Serialization;

namespace TelroTo.Business.Model.Serialization.SlaveList.V1
{
    /// <summary>
    /// A version 1 product of no known kind; only the base values are kept.
    /// </summary>
    [XmlType("UnknownProduct")]
    public class UnknownProduct : Product
    {
    }
}
