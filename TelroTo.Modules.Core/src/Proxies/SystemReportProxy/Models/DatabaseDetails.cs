// Wire model of the online service, in the shape that the modules' own models map to by name.
namespace TelroTo.Modules.Core.Proxies.SystemReportProxy.Models
{
    public class DatabaseDetails
    {
        public string ServerVersion { get; set; }

        public string DatabaseVersion { get; set; }

        public string ExtraInfo { get; set; }
    }
}
