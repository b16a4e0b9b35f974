using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace TelroTo.Business.Model.Serialization.SlaveList.V2
{
    /// <summary>
    /// Derives from LantedorProduct, so it must appear in array item lists before falling back to
    /// the base.
    /// </summary>
    [XmlType("SecurityCenter")]
    public class SecurityCenter : LantedorProduct
    {
        /// <summary>
        /// Each feature is written as an InstalledFeature element.
        /// </summary>
        [XmlArrayItem("InstalledFeature")]
        public List<string> InstalledFeatures { get; set; }

        public SecurityCenterMode Mode { get; set; }

        public Guid? ServerId { get; set; }
    }
}
