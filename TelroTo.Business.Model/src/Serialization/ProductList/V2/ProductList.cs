/*
 * Version 2 root of the product list, carrying version number 2 and holding products of five
 * concrete kinds inside one Items wrapper.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace TelroTo.Business.Model.Serialization.ProductList.V2
{
    [XmlRoot("ProductList")]
    [VersionedProductListSerializable(Version = 2)]
    public class ProductList
    {
        /// <summary>
        /// Each entry is written under its type's element name; UnknownProduct is not among the
        /// accepted kinds here.
        /// </summary>
        [XmlArray(ElementName = "Items", IsNullable = false)]
        [XmlArrayItem(Type = typeof(LantedorProduct))]
        [XmlArrayItem(Type = typeof(MicrosoftProduct))]
        [XmlArrayItem(Type = typeof(SecurityCenter))]
        [XmlArrayItem(Type = typeof(Windows))]
        [XmlArrayItem(Type = typeof(GenericProduct))]
        public List<Product> Items { get; set; }
    }
}
