/*
 * A string-to-string dictionary of special feature names and values, serialized as SpecialFeature
 * items with FeatureName and FeatureValue.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

using Lantedor.Synergis.Routables;

namespace Lantedor.UnitAssistant.Enrollment.Interface.Routables
{
    [CollectionDataContract(ItemName = "SpecialFeature", KeyName = "FeatureName", ValueName = "FeatureValue")]
    public class SpecialFeatures : Dictionary<string, string>
    {
        public SpecialFeatures()
        {

        }
        public SpecialFeatures(IDictionary<string, string> dict)
        {
            // Copies each entry, so later changes to dict do not reach this instance.
            dict.ForEach(x => this.Add(x.Key, x.Value));
        }
    }
}
