// Stand-in for the host platform's Lantedor.Synergis.Common.Interfaces.Pages.SubTaskRoleAttribute (the role types a sub-task shows).
using System.Collections.Generic;
using System.Linq;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Common.Interfaces.Pages
{
    public class SubTaskRoleAttribute : SubTaskEntitiesAttribute
    {
        public SubTaskRoleAttribute(params ExternalSystemType[] roleTypes)
            : base(EntityType.Role)
        {
            RoleTypes = (roleTypes ?? new ExternalSystemType[0]).ToList();
        }

        public IList<ExternalSystemType> RoleTypes { get; }
    }
}
