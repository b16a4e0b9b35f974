/*
 * Version 1 root of the product blueprint list, holding ProductBlueprint elements inside an Items
 * wrapper.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace TelroTo.Business.Model.Serialization.ProductBlueprintList.V1
{
    [XmlRoot("ProductBlueprintList")]
    [VersionedProductBlueprintListSerializable(Version = 1)]
    public class ProductBlueprintList
    {
        /// <summary>
        /// IsNullable false means a null Items list omits the wrapper rather than writing it as
        /// nil.
        /// </summary>
        [XmlArray(ElementName = "Items", IsNullable = false)]
        [XmlArrayItem(Type = typeof(ProductBlueprint))]
        public List<ProductBlueprint> Items { get; set; }
    }
}
