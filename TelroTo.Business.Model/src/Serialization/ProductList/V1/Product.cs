/*
 * Abstract version 1 product with a name, ProductType and version string; the XmlInclude list
 * names every subclass XmlSerializer may meet behind a Product reference.
 */
using System.Xml.Serialization;

namespace TelroTo.Business.Model.Serialization.ProductList.V1
{
    [XmlType("Product")]
    [XmlInclude(typeof(LantedorProduct))]
    [XmlInclude(typeof(MicrosoftProduct))]
    [XmlInclude(typeof(SecurityCenter))]
    [XmlInclude(typeof(UnknownProduct))]
    [XmlInclude(typeof(Windows))]
    public abstract class Product
    {
        public string Name { get; set; }
        public ProductType Type { get; set; }
        public string Version { get; set; }
    }
}
