// Stand-in for the host platform's feature flag manager of the directory (which feature flags are on).
using Lantedor.FeatureManagement;

namespace Lantedor.Platform.Interfaces.DatastoreProxy.Workflows
{
    public interface IWFFeatureFlag
    {
        bool IsFeatureEnabled(AssociatedFeatureFlagAttribute attribute);
    }
}
