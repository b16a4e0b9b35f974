// Wire model of the online service, in the shape that the modules' own models map to by name.
namespace TelroTo.Modules.Core.Proxies.SystemReportProxy.Models
{
    public class SystemInfo
    {
        public string SecurityCenterVersion { get; set; }
    }
}
