/*
 * Version 1 product of unrecognized kind, adding nothing to Product.
 */
using System.Xml.Serialization;

namespace TelroTo.Business.Model.Serialization.ProductList.V1
{
    [XmlType("UnknownProduct")]
    public class UnknownProduct : Product
    {
    }
}
