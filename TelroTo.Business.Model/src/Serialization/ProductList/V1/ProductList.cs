/*
 * Version 1 root of the product list, holding products of five concrete kinds inside one Items
 * wrapper.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace TelroTo.Business.Model.Serialization.ProductList.V1
{
    [XmlRoot("ProductList")]
    [VersionedProductListSerializable(Version = 1)]
    public class ProductList
    {
        /// <summary>
        /// Each entry is written under its own type's element name, so a Windows item becomes a
        /// Windows element.
        /// </summary>
        [XmlArray(ElementName = "Items", IsNullable = false)]
        [XmlArrayItem(Type = typeof(LantedorProduct))]
        [XmlArrayItem(Type = typeof(MicrosoftProduct))]
        [XmlArrayItem(Type = typeof(SecurityCenter))]
        [XmlArrayItem(Type = typeof(UnknownProduct))]
        [XmlArrayItem(Type = typeof(Windows))]
        public List<Product> Items { get; set; }
    }
}
