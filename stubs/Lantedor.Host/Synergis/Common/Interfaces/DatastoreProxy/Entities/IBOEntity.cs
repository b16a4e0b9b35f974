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
        string Name { get; set; }
        EntityType Type { get; }

        /// <summary>Whether the entity is running (its running state is online).</summary>
        bool Running { get; }

        /// <summary>The entities this one contains (access points of a door, devices of an elevator...).</summary>
        IList<Guid> Children { get; }

        /// <summary>The event-to-actions of the entity (and, when asked, those it inherits); false when there are none.</summary>
        bool GetEvent2Action(bool includeInherited, out Collection<IActionEventInfo> infos);

        RunningState RunningState { get; }

        string Description { get; set; }

        /// <summary>The id of the entity's custom icon (empty for the type's icon).</summary>
        Guid CustomIcon { get; set; }

        int? LogicalID { get; set; }

        /// <summary>Whether the entity comes from a federated system.</summary>
        bool IsFederated { get; }

        /// <summary>The version of the system the entity comes from (null for a local entity).</summary>
        int? OriginalVersion { get; }

        /// <summary>The directory the entity comes from (null for a local entity).</summary>
        string OriginalDirectory { get; }

        /// <summary>The roles that own the entity.</summary>
        EntityOwners Owners { get; }

        /// <summary>The entity's parents in the area hierarchy.</summary>
        IList<Guid> HierarchicalParents { get; }

        bool HasState(States state);

        /// <summary>Adds a child; false when it was one already.</summary>
        bool AddChild(Guid child);

        /// <summary>Removes a child; false when it was not one.</summary>
        bool RemoveChild(Guid child);
    }
}
