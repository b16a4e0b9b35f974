/*
 * Defines update commands that differ only by class, since the Update base records each instance's
 * runtime class name. The install variant with a ServiceUser adds optional credentials, a nullable
 * collection policy, a nullable integration flag and a SQL Server Express upgrade permission.
 */
namespace TelroTo.Business.Model.SignalR.Master
{
    public class DownloadUpdate : Update
    {
        public DownloadUpdate(int id) : base(id)
        {
        }
    }

    public class InstallUpdate : Update
    {
        public InstallUpdate(int id) : base(id)
        {
        }
    }

    public class InstallSecurityCenterUpdate : InstallUpdate
    {
        public ServiceUser ServiceUser { get; set; }
        public CollectionPolicy? CollectionPolicy { get; set; }
        public bool? EnableGusIntegration { get; set; }
        public bool AllowSqlServerExpressUpgrade { get; set; }

        public InstallSecurityCenterUpdate(int id) : base(id)
        {
        }
    }

    public class ServiceUser
    {
        public string User { get; set; }
        public string Password { get; set; }
    }

}
