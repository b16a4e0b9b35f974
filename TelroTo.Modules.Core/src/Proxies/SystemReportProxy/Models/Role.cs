// Wire model of the online service, in the shape that the modules' own models map to by name.
using System;

namespace TelroTo.Modules.Core.Proxies.SystemReportProxy.Models
{
    public class Role
    {
        public Guid Id { get; set; }

        public Guid RoleTypeId { get; set; }

    }
}
