/*
 * Version 1 record of one node: identity, last sync time, kind, certificate thumbprint, and the
 * products and updates it reports. XmlInclude of Slave lets a Gus-typed reference hold a Slave and
 * still serialize, marked by xsi:type.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace TelroTo.Business.Model.Serialization.SlaveList.V1
{
    [XmlInclude(typeof(Slave))]
    public class Gus
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public DateTime LastSync { get; set; }
        public GusType Type { get; set; }

        public string ThumbprintSha256 { get; set; }

        /// <summary>
        /// Products are polymorphic; each entry's element name picks its concrete type, and a kind
        /// not listed here fails serialization.
        /// </summary>
        [XmlArray(ElementName = "Products", IsNullable = false)]
        [XmlArrayItem(Type = typeof(LantedorProduct))]
        [XmlArrayItem(Type = typeof(MicrosoftProduct))]
        [XmlArrayItem(Type = typeof(SecurityCenter))]
        [XmlArrayItem(Type = typeof(UnknownProduct))]
        [XmlArrayItem(Type = typeof(Windows))]
        public List<Product> Products { get; set; }

        /// <summary>
        /// Updates accept three concrete kinds, each written under its own element name.
        /// </summary>
        [XmlArray(ElementName = "Updates", IsNullable = false)]
        [XmlArrayItem(Type = typeof(LantedorUpdate))]
        [XmlArrayItem(Type = typeof(MicrosoftUpdate))]
        [XmlArrayItem(Type = typeof(WindowsUpdate))]
        public List<Update> Updates { get; set; }
    }
}
