// Stand-in for the host platform's page query of the users and user groups at the root of a partition.
namespace Lantedor.Sentinel.Common.DataSet.EntityQuery
{
    public class UserRootEntitiesPageQuery : RootEntitiesPageQuery
    {
    }
}
