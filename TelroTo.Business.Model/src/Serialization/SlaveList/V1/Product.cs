using System;
using System.Xml.Serialization;

namespace TelroTo.Business.Model.Serialization.SlaveList.V1
{
    /// <summary>
    /// Version 1 products are keyed by their ProductType; version 2 replaced it by a Guid Id.
    /// </summary>
    [XmlInclude(typeof(LantedorProduct))]
    [XmlInclude(typeof(MicrosoftProduct))]
    [XmlInclude(typeof(SecurityCenter))]
    [XmlInclude(typeof(Windows))]
    [XmlInclude(typeof(UnknownProduct))]
    public abstract class Product
    {
        public string Name { get; set; }
        public ProductType Type { get; set; }
        public string Version { get; set; }
    }
}
