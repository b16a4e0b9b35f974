// Stand-in for the SDK's IPartitionSupport: an entity that can be placed in partitions.
namespace Lantedor.Sdk.Entities
{
    public interface IPartitionSupport
    {
    }
}
