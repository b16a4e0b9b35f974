// Stand-in for the host platform's description of a switchable feature, put on its FeaturesGuid field: name and description resource ids, icon, licence check it needs, child features, and its default on an appliance (Lantedor.Sentinel.Common.Config.Features.FeatureAttributes).
using System;
using Lantedor.Sentinel.Common.Enumerations.Images;

namespace Lantedor.Sentinel.Common.Config.Features
{
    [AttributeUsage(AttributeTargets.Field)]
    public class FeatureAttributes : Attribute
    {
        public int Name { get; set; }
    
        public int Description { get; set; }
    
        public SmallImage Image { get; set; }
    
        /// <summary>The feature-availability key the feature needs, or empty when it needs none.</summary>
        public string LicenseCheck { get; set; }
    
        /// <summary>The FeaturesGuid values of the child features, in one string.</summary>
        public string Children { get; set; } = string.Empty;
    
        public bool ApplianceInitialValue { get; set; }
    }
}
