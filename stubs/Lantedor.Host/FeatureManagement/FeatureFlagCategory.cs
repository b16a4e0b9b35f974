// Stand-in for the host platform's feature flags: a group of flags. No flag service runs here, so a flag reads as
// the DefaultValue its [FeatureFlag] attribute declares.
using System.Reflection;

namespace Lantedor.FeatureManagement
{
    public class FeatureFlagCategory
    {
        /// <summary>The value of the flag property <paramref name="flagName"/> of this category.</summary>
        protected bool GetValue(string flagName)
        {
            var property = GetType().GetProperty(flagName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static);
            var attribute = property?.GetCustomAttribute<FeatureFlagAttribute>();
            return attribute != null && attribute.DefaultValue;
        }
    }
}
