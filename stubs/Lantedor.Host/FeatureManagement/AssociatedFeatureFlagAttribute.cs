// Stand-in for the host platform's Lantedor.FeatureManagement.AssociatedFeatureFlagAttribute (ties a type or member to a feature flag).
using System;

namespace Lantedor.FeatureManagement
{
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true, Inherited = true)]
    public class AssociatedFeatureFlagAttribute : Attribute
    {
        /// <param name="featureFlagType">The class that declares the flag.</param>
        /// <param name="featureFlagName">The flag's member name.</param>
        /// <param name="inverted">True when the member is on while the flag is off.</param>
        public AssociatedFeatureFlagAttribute(Type featureFlagType, string featureFlagName, bool inverted)
        {
            FeatureFlagKey = featureFlagType == null || string.IsNullOrEmpty(featureFlagName)
                ? null
                : featureFlagType.FullName.Replace('+', '.') + "." + featureFlagName;
            Inverted = inverted;
        }

        /// <summary>The flag's full name: declaring type, then member.</summary>
        public string FeatureFlagKey { get; }

        public bool Inverted { get; }

        /// <summary>Whether the member is on, given the state of its flag.</summary>
        public bool IsFeatureEnabled(bool flagEnabled)
        {
            return Inverted ? !flagEnabled : flagEnabled;
        }
    }
}
