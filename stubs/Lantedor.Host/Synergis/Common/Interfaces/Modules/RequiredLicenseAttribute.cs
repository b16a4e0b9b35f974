// Stand-in for the host platform's Lantedor.Synergis.Common.Interfaces.Modules.RequiredLicenseAttribute (the licence option a plug-in part needs).
using System;

namespace Lantedor.Synergis.Common.Interfaces.Modules
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public class RequiredLicenseAttribute : Attribute
    {
        public RequiredLicenseAttribute(string licenseIdentifier)
        {
            LicenseIdentifier = licenseIdentifier;
        }

        public string LicenseIdentifier { get; }
    }
}
