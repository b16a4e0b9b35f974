// Stand-in for the host platform's Lantedor.Synergis.Common.Interfaces.Pages.SubTaskRoleSubTypeAttribute (the role subtypes a sub-task shows).
using System;
using System.Collections.Generic;
using System.Linq;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Common.Interfaces.Pages
{
    public class SubTaskRoleSubTypeAttribute : SubTaskEntitiesAttribute
    {
        /// <summary>The role subtypes as GUID strings (an attribute cannot take a Guid).</summary>
        public SubTaskRoleSubTypeAttribute(params string[] roleSubTypes)
            : base(EntityType.Role)
        {
            RoleSubTypes = (roleSubTypes ?? new string[0]).Select(s => new Guid(s)).ToList();
        }

        public IList<Guid> RoleSubTypes { get; }
    }
}
