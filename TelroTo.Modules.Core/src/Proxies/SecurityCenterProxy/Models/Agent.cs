// Model of the Security Center platform server's answers, in the shape the modules map from by name.
namespace TelroTo.Modules.Core.Proxies.SecurityCenterProxy.Models
{
    public class Agent
    {
        public string Id { get; set; }

        public string RoleId { get; set; }

        public string ServerId { get; set; }
    }
}
