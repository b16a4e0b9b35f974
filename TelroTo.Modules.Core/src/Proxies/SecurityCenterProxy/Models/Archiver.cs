// Model of the Security Center platform server's answers, in the shape the modules map from by name.
namespace TelroTo.Modules.Core.Proxies.SecurityCenterProxy.Models
{
    public class Archiver : Role
    {
        public bool IsVideoWatermarking { get; set; }
    }
}
