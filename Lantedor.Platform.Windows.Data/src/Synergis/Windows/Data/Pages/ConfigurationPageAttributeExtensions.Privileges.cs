using System;
using System.Linq;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;

namespace Lantedor.Synergis.Windows.Data.Pages
{
    public static partial class ConfigurationPageAttributeExtensions
    {
        /// <summary>
        /// Whether the logged-on user may see the sub-task or custom item: an administrator sees everything; an
        /// item reserved to administrators is hidden from the others; an item with PrivilegeSecurity attributes
        /// needs all the privileges of one of them. Without a proxy nothing is hidden.
        /// </summary>
        public static bool CheckEnumFieldPrivilege(this Enum value, IDatastoreProxy proxy)
        {
            if (proxy == null || proxy.IsAdministrator)
            {
                return true;
            }
            if (value.GetFieldAttributes<AccessReservedToAdminAttribute>().Length > 0)
            {
                return false;
            }
            var privilegeAttributes = value.GetFieldAttributes<PrivilegeSecurityAttribute>();
            if (privilegeAttributes.Length == 0)
            {
                return true;
            }
            var securityManager = proxy.SecurityManager;
            return securityManager != null
                   && privilegeAttributes.Any(attribute => attribute.RequiredPrivileges.All(securityManager.HasPrivilege));
        }
    }
}
