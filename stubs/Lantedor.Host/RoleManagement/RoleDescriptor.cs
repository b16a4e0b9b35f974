// Stand-in for the host platform's description of a role type (its id and whether the role type is deprecated).
using System;

namespace Lantedor.RoleManagement
{
    public class RoleDescriptor
    {
        public Guid RoleType { get; set; }

        public bool Deprecated { get; set; }

        /// <summary>The oldest server version that can run the role; null when any version can.</summary>
        public Version MinimumServerVersion { get; set; }

        /// <summary>Whether a role of this type can still be run (a deprecated type cannot).</summary>
        public bool CanExecute => !Deprecated;
    }
}
