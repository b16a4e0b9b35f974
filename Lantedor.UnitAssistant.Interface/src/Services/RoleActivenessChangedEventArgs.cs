using System;

namespace Lantedor.UnitAssistant.Interface.Services
{
    /// <summary>
    /// Default event argument when roles are activated/disabled
    /// </summary>
    public class RoleActivenessChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Constructor of the default event arguments when a role is activated/disabled
        /// </summary>
        /// <param name="roleGuid">the <see cref="Guid"/> of the role</param>
        /// <param name="roleTypeGuid">the <see cref="Guid"/> of the role'type</param>
        public RoleActivenessChangedEventArgs(Guid roleGuid, Guid roleTypeGuid)
        {
            // Both ids are fixed at construction.
            RoleGuid = roleGuid;
            RoleTypeGuid = roleTypeGuid;
        }

        /// <summary>
        /// role guid
        /// </summary>
        public Guid RoleGuid { get; }

        /// <summary>
        /// role type guid
        /// </summary>
        public Guid RoleTypeGuid { get; }
    }
}
