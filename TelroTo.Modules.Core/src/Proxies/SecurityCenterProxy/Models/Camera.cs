// Model of the Security Center platform server's answers, in the shape the modules map from by name.
namespace TelroTo.Modules.Core.Proxies.SecurityCenterProxy.Models
{
    public class Camera
    {
        public string RunningState { get; set; }
        public string CreationTime { get; set; }
        public bool? IsFederated { get; set; }
        public string Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string LogicalId { get; set; }
        public string OwnerMasterRole { get; set; }
        public string Unit { get; set; }
    }
}
