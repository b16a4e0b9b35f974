/*
 * Version 1 security center product, extending LantedorProduct with installed features, a mode and
 * an optional server id.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace TelroTo.Business.Model.Serialization.ProductList.V1
{
    [XmlType("SecurityCenter")]
    public class SecurityCenter : LantedorProduct
    {
        /// <summary>
        /// Each feature string becomes its own InstalledFeature element.
        /// </summary>
        [XmlArrayItem("InstalledFeature")]
        public List<string> InstalledFeatures { get; set; }
        public SecurityCenterMode Mode { get; set; }
        public Guid? ServerId { get; set; }
    }
}
