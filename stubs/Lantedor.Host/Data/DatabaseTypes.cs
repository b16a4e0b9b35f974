// Stand-in for the host platform's kind of database server a role's database runs on (Lantedor.Data.DatabaseTypes).
namespace Lantedor.Data
{
    public enum DatabaseTypes
    {
        SqlServer,
        AzureSql
    }
}
