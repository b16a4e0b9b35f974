/*
 * Version 2 node Microsoft product, adding nothing to Product.
 */
using System.Xml.Serialization;

namespace TelroTo.Business.Model.Serialization.SlaveList.V2
{
    [XmlType("MicrosoftProduct")]
    public class MicrosoftProduct : Product
    {
    }
}
