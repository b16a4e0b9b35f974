/*
 * Version 2 product that can be hidden from the UI.
 */
using System.Xml.Serialization;

namespace TelroTo.Business.Model.Serialization.ProductList.V2
{
    [XmlType("GenericProduct")]
    public class GenericProduct : Product
    {
        public bool HiddenFromUI { get; set; }
    }
}
