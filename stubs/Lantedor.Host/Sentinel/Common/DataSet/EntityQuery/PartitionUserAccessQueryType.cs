// Stand-in for the host platform's kinds of partition access a user query asks for.
namespace Lantedor.Sentinel.Common.DataSet.EntityQuery
{
    public enum PartitionUserAccessQueryType
    {
        /// <summary>Only the partitions the user was given access to explicitly.</summary>
        ExplicitPartitionOnly,
    }
}
