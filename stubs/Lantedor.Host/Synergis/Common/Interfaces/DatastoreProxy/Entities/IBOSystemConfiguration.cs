// Stand-in for the host platform's system configuration entity (the directory's system-wide settings).
using System;
using System.Collections.Generic;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Config;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public interface IBOSystemConfiguration : IBOEntity
    {
        /// <summary>The Guid of the system's unit assistant role.</summary>
        Guid UnitAssistantId { get; }
        /// <summary>The custom events the system defines.</summary>
        IList<ICustomEvent> CustomEvents { get; }
        /// <summary>The custom event of that id, or null.</summary>
        ICustomEvent GetCustomEvent(int eventId);
        /// <summary>The XML of a configuration element of the system (null when it has none).</summary>
        string GetSystemConfigElement(SystemConfigurationType type, Guid configuration);
        /// <summary>The event types the system knows.</summary>
        IList<EventTypeData> Events { get; }
        /// <summary>The custom entity types registered (null when none are loaded).</summary>
        IList<CustomEntityTypeDescriptor> ListCustomEntityTypeDescriptors();
    }
}
