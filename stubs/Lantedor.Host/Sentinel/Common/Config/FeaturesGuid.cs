// Stand-in for the host platform's catalogue of feature ids (constant Guid strings with their default availability).
// The product's catalogue is not in this tree and none is made up: it is empty, so features come only from the
// stored FeaturesAvailability list.
namespace Lantedor.Sentinel.Common.Config
{
    public static class FeaturesGuid
    {
    }
}
