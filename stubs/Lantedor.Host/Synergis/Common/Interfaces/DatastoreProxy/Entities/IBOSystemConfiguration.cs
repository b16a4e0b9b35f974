// Stand-in for the host platform's system configuration entity (the directory's system-wide settings).
using System;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public interface IBOSystemConfiguration : IBOEntity
    {
        /// <summary>The Guid of the system's unit assistant role.</summary>
        Guid UnitAssistantId { get; }

        /// <summary>The system's licence.</summary>
        Lantedor.Synergis.Common.Licenses.ILicense License { get; }
    }
}
