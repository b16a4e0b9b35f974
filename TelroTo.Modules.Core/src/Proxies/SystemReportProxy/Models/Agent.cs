// Wire model of the online service, in the shape that the modules' own models map to by name.
namespace TelroTo.Modules.Core.Proxies.SystemReportProxy.Models
{
    public class Agent
    {
        public string IdHash { get; set; }

        public string RoleIdHash { get; set; }

        public string ServerIdHash { get; set; }

        public string Id { get; set; }

        public string RoleId { get; set; }

        public string ServerId { get; set; }
    }
}
