/*
 * Abstract version 2 node product with name, Guid id and version; XmlInclude lists the subclasses
 * a Product reference may hold.
 */
using System;
using System.Xml.Serialization;

namespace TelroTo.Business.Model.Serialization.SlaveList.V2
{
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
