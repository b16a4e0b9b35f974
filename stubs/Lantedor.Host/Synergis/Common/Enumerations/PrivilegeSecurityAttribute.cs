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
    }
}
