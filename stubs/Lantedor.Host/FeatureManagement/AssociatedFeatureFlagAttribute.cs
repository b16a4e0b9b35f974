// Stand-in for the host platform's attribute that ties a member to a feature flag (enabled while the flag is on,
// or while it is off when inverted).
using System;

namespace Lantedor.FeatureManagement
{
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public class AssociatedFeatureFlagAttribute : Attribute
    {
        public AssociatedFeatureFlagAttribute(string featureFlagKey)
        {
            FeatureFlagKey = featureFlagKey;
        }

        public string FeatureFlagKey { get; }

        /// <summary>Whether the member is enabled while the flag is off.</summary>
        public bool Inverted { get; set; }

        public bool IsFeatureEnabled(bool flagValue) => Inverted ? !flagValue : flagValue;
    }
}
