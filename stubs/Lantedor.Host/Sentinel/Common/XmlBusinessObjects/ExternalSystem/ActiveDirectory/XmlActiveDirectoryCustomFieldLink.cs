// Stand-in for the host platform's link of an Active Directory attribute to a custom field (in the AD role's XML).
using System;

namespace Lantedor.Sentinel.Common.XmlBusinessObjects.ExternalSystem.ActiveDirectory
{
    public class XmlActiveDirectoryCustomFieldLink
    {
        public Guid CustomFieldGuid { get; set; }
    }
}
