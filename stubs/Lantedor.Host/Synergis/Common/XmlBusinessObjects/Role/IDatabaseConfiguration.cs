// Stand-in for the host platform's database configuration of a role (server instance and database name).
namespace Lantedor.Synergis.Common.XmlBusinessObjects.Role
{
    public interface IDatabaseConfiguration
    {
        string DatabaseInstance { get; set; }

        string DatabaseName { get; set; }

        IDatabaseConfiguration Clone();
    }
}
