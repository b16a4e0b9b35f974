/*
 * Abstract version 2 product; unlike version 1 it carries a Guid Id instead of a ProductType, and
 * its subclass list has GenericProduct in place of UnknownProduct.
 */
using System;
using System.Xml.Serialization;

namespace TelroTo.Business.Model.Serialization.ProductList.V2
{
    [XmlType("Product")]
    [XmlInclude(typeof(LantedorProduct))]
    [XmlInclude(typeof(MicrosoftProduct))]
    [XmlInclude(typeof(SecurityCenter))]
    [XmlInclude(typeof(Windows))]
    [XmlInclude(typeof(GenericProduct))]
    public abstract class Product
    {
        public string Name { get; set; }
        public Guid Id { get; set; }
        public string Version { get; set; }
    }
}
