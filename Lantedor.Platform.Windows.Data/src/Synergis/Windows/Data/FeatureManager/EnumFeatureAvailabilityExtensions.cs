using System;
using System.Linq;
using Lantedor.FeatureManagement;

namespace Lantedor.Synergis.Windows.Data.FeatureManager
{
    /// <summary>
    /// Feature availability of enumeration members, from the FeatureAvailability and AssociatedFeatureFlag
    /// attributes on the member.
    /// </summary>
    public static class EnumFeatureAvailabilityExtensions
    {
        /// <summary>
        /// Whether the member is available: its features and feature flags, as <see cref="FeatureAvailabilityManager"/>
        /// reads them. A value that names no member is available.
        /// </summary>
        public static bool IsAvailable(this Enum value)
        {
            var field = value.GetType().GetField(value.ToString());
            return field == null || FeatureAvailabilityManager.Instance.IsAvailable(field);
        }

        /// <summary>
        /// Whether the member's feature flags are on (true when it has none).
        /// </summary>
        public static bool IsFeatureFlagEnabled(this Enum value)
        {
            var field = value.GetType().GetField(value.ToString());
            if (field == null)
                return true;

            var attributes = field.GetCustomAttributes(typeof(AssociatedFeatureFlagAttribute), true).Cast<AssociatedFeatureFlagAttribute>().ToList();
            return attributes.Count == 0 || attributes.Any(a => FeatureAvailabilityManager.Instance.IsFeatureFlagEnabled(a));
        }
    }
}
