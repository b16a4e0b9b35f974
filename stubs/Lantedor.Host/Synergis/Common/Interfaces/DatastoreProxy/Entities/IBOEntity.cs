// Stand-in for the host platform's business-object entity base.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Lantedor.Sentinel.Common.XmlBusinessObjects.OutputBehavior;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.XmlBusinessObjects.ExternalSystem;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public interface IBOEntity : ICustomFieldEntity
    {
        Guid EntityGuid { get; }
        string Name { get; set; }
        EntityType Type { get; }

        /// <summary>Whether the entity is running (its running state is online).</summary>
        bool Running { get; }

        /// <summary>The entities this one contains (access points of a door, devices of an elevator...).</summary>
        List<Guid> Children { get; }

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
        /// <summary>True when the entity is kept in step with an external system (read-only memberships).</summary>
        bool Synchronised { get; }
        /// <summary>True for an entity shared by a federation.</summary>
        bool Shared { get; }
        bool IsOwnedByPlugin { get; }
        /// <summary>True until the entity is first stored in the directory.</summary>
        bool NewlyCreated { get; }
        /// <summary>The partitions the entity is a member of.</summary>
        List<Guid> Partitions { get; }
        List<Guid> HierarchicalChildren { get; }
        /// <summary>Adds a member; false when it was one already.</summary>
        /// <summary>Removes a member; false when it was none.</summary>
        void AddHierarchicalChildren(Guid child);
        void RemoveHierarchicalChildren(Guid child);
        /// <summary>Adds the entity's parents (all ancestors when recursive) to the list; false when it has none.</summary>
        bool GetAllParents(ref List<Guid> parents, bool recursive);

        EntityTypeData EntityTypeData { get; }
        bool HiddenFromUI { get; }
        bool IsReadOnly { get; }
        bool Deleted { get; }
        bool BeginEdit();
        void EndEdit();
        bool IsDeletable { get; }
        IList<Guid> Parents { get; }
        EntityMaintenance Maintenance { get; }
        string DebugDisplay { get; }
        bool IsSynchronizedFromPlugin { get; }
        List<Guid> InformationProviders { get; }
        List<Guid> EventFilters { get; }
        bool IsBeingEdited { get; }
        bool IsImportedFromExternalSystem { get; }
        bool GetAllHierarchicalParents(ref List<Guid> parents);
        int SubType { get; }
        bool LoggedOnUserHasPrivilege(Privilege privilege);
        List<Guid> NetworkChildren { get; }
        Guid NetworkParent { get; }
        bool CanDiagnose { get; }
        bool LoggedOnUserHasAccess(EntityAccessLevel accessLevel);
        DateTime EffectiveCreationTime { get; }
        void AddOwner(EntityOwnershipInfo owner);

        /// <summary>For a federated entity, the federation role it comes through (empty for a local entity).</summary>
        Guid FederationLogicalParent { get; }
    }
}
