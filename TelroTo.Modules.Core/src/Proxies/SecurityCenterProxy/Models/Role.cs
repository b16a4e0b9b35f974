// Model of the Security Center platform server's answers, in the shape the modules map from by name.
using System;

namespace TelroTo.Modules.Core.Proxies.SecurityCenterProxy.Models
{
    public class Role
    {
        public Guid Id { get; set; }

        public Guid RoleTypeId { get; set; }

    }
}
