// Stand-in for the host platform's Lantedor.Synergis.Common.Enumerations.AnyRequiredPrivilegesAttribute (a type or member needs one of the privileges).
using System;
using System.Collections.Generic;
using System.Linq;

namespace Lantedor.Synergis.Common.Enumerations
{
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true, Inherited = true)]
    public class AnyRequiredPrivilegesAttribute : Attribute
    {
        public AnyRequiredPrivilegesAttribute(params Privilege[] privileges)
        {
            Privileges = (privileges ?? new Privilege[0]).ToList();
        }

        public IList<Privilege> Privileges { get; }
    }
}
