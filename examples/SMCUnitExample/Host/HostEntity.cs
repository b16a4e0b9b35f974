// An entity of the example host's directory: its Guid, name, type and running state, children and hierarchy, held in
// memory; the unit and the role derive from it.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Lantedor.Sentinel.Common.XmlBusinessObjects.OutputBehavior;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

namespace SMCUnitExample.Host
{
    public abstract class HostEntity : IBOEntity
    {
        protected HostEntity(EntityType type, string name, Guid entityGuid)
        {
            EntityGuid = entityGuid;
            Type = type;
            Name = name;
        }

        public EntityType Type { get; }
        public Guid EntityGuid { get; }
        public string Name { get; set; }
        public Guid FederationLogicalParent => throw new NotSupportedException();
        public bool Running => RunningState == RunningState.Running;
        public RunningState RunningState { get; set; } = RunningState.Running;
        public List<Guid> Children { get; } = new List<Guid>();
        public string Description { get; set; } = string.Empty;
        public Guid CustomIcon { get; set; }
        public int? LogicalID { get; set; }
        public bool IsFederated => false;
        public int? OriginalVersion => null;
        public string OriginalDirectory => null;
        public EntityOwners Owners => null;
        public IList<Guid> HierarchicalParents { get; } = new List<Guid>();
        public bool Synchronised => false;
        public bool Shared => false;
        public bool IsOwnedByPlugin => false;
        public bool NewlyCreated => false;
        public List<Guid> Partitions { get; } = new List<Guid>();
        public List<Guid> HierarchicalChildren { get; } = new List<Guid>();

        public bool GetEvent2Action(bool includeInherited, out Collection<IActionEventInfo> infos)
        {
            infos = new Collection<IActionEventInfo>();
            return false;
        }
        public bool HasState(States state) => false;
        public bool AddChild(Guid child)
        {
            if (Children.Contains(child))
                return false;
            Children.Add(child);
            return true;
        }
        public bool RemoveChild(Guid child) => Children.Remove(child);
        public void AddHierarchicalChildren(Guid child) => HierarchicalChildren.Add(child);
        public void RemoveHierarchicalChildren(Guid child) => HierarchicalChildren.Remove(child);
        public bool GetAllParents(ref List<Guid> parents, bool recursive)
        {
            parents.AddRange(HierarchicalParents);
            return HierarchicalParents.Count > 0;
        }
        void Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOEntity.AddOwner(Lantedor.Synergis.Common.XmlBusinessObjects.ExternalSystem.EntityOwnershipInfo owner) => throw new System.NotSupportedException();
        bool Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOEntity.BeginEdit() => throw new System.NotSupportedException();
        bool Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOEntity.CanDiagnose => throw new System.NotSupportedException();
        string Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOEntity.DebugDisplay => throw new System.NotSupportedException();
        bool Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOEntity.Deleted => throw new System.NotSupportedException();
        DateTime Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOEntity.EffectiveCreationTime => throw new System.NotSupportedException();
        void Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOEntity.EndEdit() => throw new System.NotSupportedException();
        EntityTypeData Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOEntity.EntityTypeData => throw new System.NotSupportedException();
        List<Guid> Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOEntity.EventFilters => throw new System.NotSupportedException();
        bool Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOEntity.GetAllHierarchicalParents(ref List<Guid> parents) => throw new System.NotSupportedException();
        bool Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOEntity.HiddenFromUI => throw new System.NotSupportedException();
        List<Guid> Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOEntity.InformationProviders => throw new System.NotSupportedException();
        bool Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOEntity.IsBeingEdited => throw new System.NotSupportedException();
        bool Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOEntity.IsDeletable => throw new System.NotSupportedException();
        bool Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOEntity.IsImportedFromExternalSystem => throw new System.NotSupportedException();
        bool Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOEntity.IsReadOnly => throw new System.NotSupportedException();
        bool Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOEntity.IsSynchronizedFromPlugin => throw new System.NotSupportedException();
        bool Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOEntity.LoggedOnUserHasAccess(EntityAccessLevel accessLevel) => throw new System.NotSupportedException();
        bool Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOEntity.LoggedOnUserHasPrivilege(Privilege privilege) => throw new System.NotSupportedException();
        EntityMaintenance Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOEntity.Maintenance => throw new System.NotSupportedException();
        List<Guid> Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOEntity.NetworkChildren => throw new System.NotSupportedException();
        Guid Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOEntity.NetworkParent => throw new System.NotSupportedException();
        IList<Guid> Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOEntity.Parents => throw new System.NotSupportedException();
        int Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOEntity.SubType => throw new System.NotSupportedException();
        System.Guid Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.ICustomFieldEntity.CustomFieldProviderGuid => throw new System.NotSupportedException();
        void Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.ICustomFieldEntity.SetCustomFieldImageValue(System.Guid customFieldGuid, System.Guid imageGuid) => throw new System.NotSupportedException();
        bool Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.ICustomFieldEntity.AreCustomFieldValuesPresent() => throw new System.NotSupportedException();
        object Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.ICustomFieldEntity.GetCustomFieldValue(System.Guid customFieldGuid) => throw new System.NotSupportedException();
        void Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.ICustomFieldEntity.SetCustomFieldValue(System.Guid customFieldGuid, object value) => throw new System.NotSupportedException();
    }
}
