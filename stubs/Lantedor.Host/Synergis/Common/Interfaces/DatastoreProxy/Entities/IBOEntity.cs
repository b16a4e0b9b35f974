// Stand-in for the host platform's business-object entity base.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Lantedor.Sentinel.Common.XmlBusinessObjects.OutputBehavior;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public interface IBOEntity
    {
        Guid EntityGuid { get; }
        string Name { get; }
        EntityType Type { get; }

        /// <summary>Whether the entity is running (its running state is online).</summary>
        bool Running { get; }

        /// <summary>The entities this one contains (access points of a door, devices of an elevator...).</summary>
        IList<Guid> Children { get; }

        /// <summary>The event-to-actions of the entity (and, when asked, those it inherits); false when there are none.</summary>
        bool GetEvent2Action(bool includeInherited, out Collection<IActionEventInfo> infos);

        RunningState RunningState { get; }

        /// <summary>The entity's logical id, when it has one.</summary>
        int? LogicalID { get; }
    }
}
