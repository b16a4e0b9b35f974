// Model of the Security Center platform server's answers, in the shape the modules map from by name.
namespace TelroTo.Modules.Core.Proxies.SecurityCenterProxy.Models
{
    public class LPRUnit : Unit
    {
        public string ExtendedInfo { get; set; }
    }
}
