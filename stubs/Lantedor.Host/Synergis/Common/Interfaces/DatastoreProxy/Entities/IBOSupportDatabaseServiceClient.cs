// Stand-in for the host platform's role that keeps its data in a database and can give its database settings.
namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public interface IBOSupportDatabaseServiceClient
    {
        /// <summary>The role's database settings, or null when it has none.</summary>
        DatabaseServiceConfiguration GetDatabaseConfiguration();
    }
}
