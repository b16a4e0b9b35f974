// Stand-in for the host platform's feature flag manager of the directory (which feature flags are on).
using Lantedor.FeatureManagement;

namespace Lantedor.Platform.Interfaces.DatastoreProxy.Workflows
{
    public interface IWFFeatureFlag
    {
        bool IsFeatureEnabled(AssociatedFeatureFlagAttribute attribute);

        /// <summary>The flags of a category.</summary>
        T GetCategory<T>() where T : FeatureFlagCategory, new();

        /// <summary>The flag of that key, or null when the directory has none.</summary>
        FeatureFlagData GetFeatureFlagData(string key);
    }
}
