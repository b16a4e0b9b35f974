// Stand-in for the host platform's ids of role subtypes. The product's ids are not here: no subtype has a name of its own (-1).
using System;

namespace Lantedor.Sentinel.Common.Config.Define
{
    public static class RoleSubTypeGuids
    {
        public static int GetResourceId(Guid roleSubType) => -1;
    }
}
