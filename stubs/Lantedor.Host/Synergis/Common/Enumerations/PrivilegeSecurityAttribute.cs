// Stand-in for the host platform's Lantedor.Synergis.Common.Enumerations.PrivilegeSecurityAttribute (the privileges a type or member needs, all of them).
using System;
using System.Collections.Generic;
using System.Linq;

namespace Lantedor.Synergis.Common.Enumerations
{
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true, Inherited = true)]
    public class PrivilegeSecurityAttribute : Attribute
    {
        public PrivilegeSecurityAttribute(params Privilege[] requiredPrivileges)
        {
            RequiredPrivileges = (requiredPrivileges ?? new Privilege[0]).ToList();
        }

        public IList<Privilege> RequiredPrivileges { get; }

        /// <summary>Privileges named by their ids (plug-ins' own privileges), all of them needed.</summary>
        public PrivilegeSecurityAttribute(params string[] privilegeIds)
        {
            RequiredPrivileges = new List<Privilege>();
            PrivilegeIds = (privilegeIds ?? new string[0]).Select(id => new Guid(id)).ToList();
        }

        public IList<Guid> PrivilegeIds { get; } = new List<Guid>();
    }
}
