/*
 * One product blueprint entry, written as a ProductBlueprint element with a name, Guid id, regex
 * string and UI-hiding flag.
 */
using System;
using System.Xml.Serialization;

namespace TelroTo.Business.Model.Serialization.ProductBlueprintList.V1
{
    [XmlType("ProductBlueprint")]
    public class ProductBlueprint
    {
        public string Name { get; set; }
        public Guid Id { get; set; }
        public string Regex { get; set; }
        public bool HiddenFromUI { get; set; }
    }
}
