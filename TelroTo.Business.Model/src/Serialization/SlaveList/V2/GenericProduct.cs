/*
 * Version 2 node product that can be hidden from the UI.
 */
using System.Xml.Serialization;

namespace TelroTo.Business.Model.Serialization.SlaveList.V2
{
    [XmlType("GenericProduct")]
    public class GenericProduct : Product
    {
        public bool HiddenFromUI { get; set; }
    }
}
