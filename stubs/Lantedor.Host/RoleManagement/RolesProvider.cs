// Stand-in for the host platform's list of the role types the client shows: here every role type id the platform
// declares (RoleGuids).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Lantedor.Sentinel.Common.Config.Define;

namespace Lantedor.RoleManagement
{
    public static class RolesProvider
    {
        public static IList<Guid> DisplayableRoles =>
            typeof(RoleGuids).GetFields(BindingFlags.Public | BindingFlags.Static)
                .Where(info => info.FieldType == typeof(Guid))
                .Select(info => (Guid)info.GetValue(null))
                .ToList();

        /// <summary>Whether the role type is one the platform declares.</summary>
        public static bool Contains(Guid roleType) => DisplayableRoles.Contains(roleType);

        /// <summary>The description of a declared role type (not deprecated, no minimum server version); null for an
        /// unknown type unless <paramref name="createIfMissing"/>.</summary>
        public static RoleDescriptor GetRoleDescriptor(Guid roleType, bool createIfMissing)
        {
            return Contains(roleType) || createIfMissing ? new RoleDescriptor { RoleType = roleType } : null;
        }

        /// <summary>The declared role types of a task category: those whose name (in RoleGuids) starts with the
        /// category's name, ignoring case.</summary>
        public static IEnumerable<Guid> GetRolesForTaskCategory(string category)
        {
            return typeof(RoleGuids).GetFields(BindingFlags.Public | BindingFlags.Static)
                .Where(info => info.FieldType == typeof(Guid)
                               && !string.IsNullOrEmpty(category)
                               && info.Name.StartsWith(category, StringComparison.OrdinalIgnoreCase))
                .Select(info => (Guid)info.GetValue(null))
                .ToList();
        }
    }
}
