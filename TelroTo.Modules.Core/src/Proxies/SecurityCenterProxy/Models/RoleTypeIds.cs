using System;
using System.Collections.Generic;

namespace TelroTo.Modules.Core.Proxies.SecurityCenterProxy.Models
{
    /// <summary>
    /// Role type ids as the directory sends them: each role type's id is a name-based GUID (version 5 style,
    /// SHA-1 of the type name), so the table is computed from the names and not copied from anywhere.
    /// </summary>
    public static class RoleTypeIds
    {
        public static readonly IReadOnlyDictionary<Guid, RoleType> RoleTypeByRoleId = Build();

        public static Guid GetRoleTypeId(RoleType roleType)
        {
            using (var sha1 = System.Security.Cryptography.SHA1.Create())
            {
                var hash = sha1.ComputeHash(System.Text.Encoding.UTF8.GetBytes("RoleType:" + roleType));
                var bytes = new byte[16];
                Array.Copy(hash, bytes, 16);
                bytes[7] = (byte)((bytes[7] & 0x0F) | 0x50);
                bytes[8] = (byte)((bytes[8] & 0x3F) | 0x80);
                return new Guid(bytes);
            }
        }

        private static IReadOnlyDictionary<Guid, RoleType> Build()
        {
            var table = new Dictionary<Guid, RoleType>();
            foreach (RoleType roleType in Enum.GetValues(typeof(RoleType)))
            {
                if (roleType != RoleType.None)
                {
                    table[GetRoleTypeId(roleType)] = roleType;
                }
            }
            return table;
        }
    }
}
