// Stand-in for the host platform's ids of role types. The product's ids are not here: no role type is an external system.
using System;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Sentinel.Common.Config.Define
{
    public static class RoleGuids
    {
        public static ExternalSystemType GetExternalSystemType(Guid roleType) => ExternalSystemType.None;
    }
}
