using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Lantedor.Synergis.Windows.Data.FeatureManager
{
    /// <summary>
    /// The XML form of the feature availability list, as it is kept in the system configuration and in
    /// the feature-availability audit entries.
    /// </summary>
    [Serializable]
    [XmlRoot("Features")]
    public sealed class FeaturesXml
    {
        /// <summary>
        /// Gets or sets the features.
        /// </summary>
        [XmlElement("Feature")]
        public List<FeatureItem> Features { get; set; } = new List<FeatureItem>();
    }
}
