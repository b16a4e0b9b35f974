using System.Collections.Generic;
using System.Xml.Serialization;

namespace Lantedor.Synergis.Windows.Data.FeatureManager
{
    /// <summary>
    /// The stored list of features and their availability (FeaturesAvailability.xml, or the Features element of the
    /// system configuration).
    /// </summary>
    [XmlRoot("Features")]
    public class FeaturesXml
    {
        /// <summary>Gets the features, one Feature element each.</summary>
        [XmlElement("Feature")]
        public List<FeatureItem> Features { get; } = new List<FeatureItem>();
    }
}
