// Stand-in for the host platform's logon information of one domain (its identity provider role) (Lantedor.Platform.Security.Claims.DomainLoginInfo).
using System;
using Lantedor.Platform.Security.Authentication.Passive;

namespace Lantedor.Platform.Security.Claims
{
    public class DomainLoginInfo
    {
        public Guid RoleId { get; set; }
    
        public PassiveAuthInfo PassiveAuthInfo { get; set; }
    }
}
