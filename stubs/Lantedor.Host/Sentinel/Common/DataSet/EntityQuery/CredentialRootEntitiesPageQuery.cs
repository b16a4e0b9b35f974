// Stand-in for the host platform's page query of the credentials at the root of one partition.
namespace Lantedor.Sentinel.Common.DataSet.EntityQuery
{
    public class CredentialRootEntitiesPageQuery : RootEntitiesPageQuery
    {
    }
}
