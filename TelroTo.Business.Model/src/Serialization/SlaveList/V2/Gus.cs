/*
 * Version 2 node record; compared with version 1 it accepts generic products and updates, drops
 * the unknown product kind, and adds a list of alerts.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace TelroTo.Business.Model.Serialization.SlaveList.V2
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
        /// Products are polymorphic; each entry's element name picks its concrete type.
        /// </summary>
        [XmlArray(ElementName = "Products", IsNullable = false)]
        [XmlArrayItem(Type = typeof(LantedorProduct))]
        [XmlArrayItem(Type = typeof(MicrosoftProduct))]
        [XmlArrayItem(Type = typeof(SecurityCenter))]
        [XmlArrayItem(Type = typeof(Windows))]
        [XmlArrayItem(Type = typeof(GenericProduct))]
        public List<Product> Products { get; set; }

        /// <summary>
        /// Updates accept four kinds, each under its own element name.
        /// </summary>
        [XmlArray(ElementName = "Updates", IsNullable = false)]
        [XmlArrayItem(Type = typeof(LantedorUpdate))]
        [XmlArrayItem(Type = typeof(MicrosoftUpdate))]
        [XmlArrayItem(Type = typeof(WindowsUpdate))]
        [XmlArrayItem(Type = typeof(GenericUpdate))]
        public List<Update> Updates { get; set; }

        /// <summary>
        /// With no item attribute given, each alert is written under the default Alert element
        /// name.
        /// </summary>
        [XmlArray(ElementName = "Alerts", IsNullable = false)]
        public List<Alert> Alerts { get; set; }
    }
}
