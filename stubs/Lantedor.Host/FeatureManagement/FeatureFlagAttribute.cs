// Stand-in for the host platform's feature flags: declares a flag, its description and its default.
using System;

namespace Lantedor.FeatureManagement
{
    [AttributeUsage(AttributeTargets.Property)]
    public class FeatureFlagAttribute : Attribute
    {
        public FeatureFlagAttribute(string description) { Description = description; }

        public string Description { get; }

        public bool DefaultValue { get; set; }
    }
}
