// Stand-in for the host platform's attribute giving the unit firmware an interface type needs.
using System;

namespace Lantedor.Synergis.Common.Config.Enumerations
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class VersionAttribute : Attribute
    {
        public VersionAttribute(string requiredVersion)
        {
            RequiredVersion = new Version(requiredVersion);
        }

        public Version RequiredVersion { get; }
    }
}
