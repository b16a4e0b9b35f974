/*
 * Ties a tile content group to one datastore entity, identified by a GUID, and keeps its image,
 * title and change notification in step with that GUID. Each write to EntityGuid that changes the
 * value runs OnEntityGuidChanged, which recomputes the image and title and then raises
 * EntityChanged. The constructor, deserialization, drag-and-drop application and cloning all set
 * the GUID through that property, so they share the same refresh path. The GUID travels in two
 * surrogate forms, a data contract for workspace serialization and an XML attribute for drag and
 * drop, and each is filled or applied after the base class handles its own fields. The entity also
 * feeds monitoring and prefetching; when it is an access point, monitoring reports the value of
 * its GetParentAPG instead.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows.Media;
using System.Xml.Serialization;

using Lantedor.Epsilon.Common.Interfaces.Pages;
using Lantedor.Epsilon.Common.Interfaces.Serialization;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Platform.Common.Core;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.Contents;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.Fields;
using Lantedor.Synergis.Common.Interfaces.Remoting;
using Lantedor.Synergis.Common.Interfaces.Serialization.DragDrop;
using Lantedor.Synergis.Common.Interfaces.Tiles;

namespace Lantedor.Synergis.Tiles.Contents
{
    using PrefetchQueryData = Lantedor.Synergis.Common.Interfaces.Contents.PrefetchQueryData;
    /// <summary>
    /// Base class for unit and group content. 
    /// It is used for content associated with an datastore entity (unit, aka AccessPoint or group, aka AccessPointGroup).
    /// </summary>
    [SerializationServiceSurrogate(typeof(EntityContentGroupSerializationData))]
    public class EntityContentGroup : TileContentGroup, IEntityContentGroup
    {
        #region Nested Types

        /// <summary>
        /// Data-contract surrogate for workspace serialization; its Name and Namespace form the
        /// persisted contract, so changing them changes how saved data is matched on read.
        /// </summary>
        [DataContract(Name = "EntityContentGroup", Namespace = "Lantedor.Synergis.Tiles.Contents")]
        [SerializationServiceSurrogate(typeof(EntityContentGroup))]
        protected class EntityContentGroupSerializationData : TileContentGroupSerializationData
        {
            [DataMember(Name = "Entity")]
            public Guid Entity { get; set; }
        }

        /// <summary>
        /// Drag-and-drop surrogate, written as XML with the entity GUID as an attribute of the
        /// EntityContentGroup element.
        /// </summary>
        [SerializationDragDropServiceSurrogate(typeof(EntityContentGroup))]
        [XmlType("EntityContentGroup")]
        public class EntityContentGroupSerializationDragDropData : TileContentGroupSerializationDragDropData
        {
            [XmlAttribute("Entity")]
            public Guid Entity { get; set; }
        }

        #endregion

        #region Fields

        /// <summary>
        /// Backing field for EntityGuid; it starts as Guid.Empty, so a default-constructed group
        /// refers to no entity until the setter assigns a different value.
        /// </summary>
        private Guid m_entityGuid = Guid.Empty;

        #endregion

        #region Public Events

        public event EventHandler EntityChanged;

        #endregion

        #region Public Properties

        public Guid EntityGuid
        {
            get { return m_entityGuid; }
            protected set
            {
                // Only a real change triggers the refresh; assigning the current GUID, including
                // Guid.Empty on a fresh instance, neither recomputes image and title nor raises
                // EntityChanged.
                if (value != m_entityGuid)
                {
                    m_entityGuid = value;
                    OnEntityGuidChanged();
                }
            }
        }

        public override bool IsSerializable => true;

        /// <summary>
        /// Valid only when a proxy is present and its entity manager resolves EntityGuid to an
        /// entity; with no proxy the content is invalid even if a GUID is set.
        /// </summary>
        public override bool IsValid => Proxy != null && Proxy.EntityManager.GetEntity<IBOEntity>(EntityGuid) != null;

        #endregion

        #region Constructors

        public EntityContentGroup()
        {
        }

        /// <summary>
        /// Goes through the property, so for any non-empty GUID the image and title are determined
        /// and EntityChanged is raised while the object is still being constructed.
        /// </summary>
        public EntityContentGroup(Guid entity)
        {
            EntityGuid = entity;
        }

        protected EntityContentGroup(FieldsCollection data) : base(data)
        {
        }

        #endregion

        #region Protected Methods

        public override object SerializeSurrogate()
        {
            var data = new EntityContentGroupSerializationData();
            FillSerializationData(data);
            return data;
        }

        /// <summary>
        /// The as cast yields null when obj is not this class's surrogate, so the typed branch in
        /// ApplySerializationData is skipped; this instance is returned either way.
        /// </summary>
        public override object DeserializeSurrogate(IWorkspace workspace, object obj)
        {
            ApplySerializationData(obj as EntityContentGroupSerializationData);
            return this;
        }

        public override object SerializeDragDropSurrogate()
        {
            var data = new EntityContentGroupSerializationDragDropData();
            FillDragDropSerializationData(data);
            return data;
        }

        protected override void ApplyDragDropSerializationData(IWorkspace workspace, ContentSerializationDragDropData data)
        {
            base.ApplyDragDropSerializationData(workspace, data);
            var dropData = data as EntityContentGroupSerializationDragDropData;
            if (dropData != null)
            {
                EntityGuid = dropData.Entity;
            }
        }

        /// <summary>
        /// Base fields are restored first, then the entity is set through EntityGuid so the image,
        /// title and event follow the restored value.
        /// </summary>
        protected override void ApplySerializationData(ContentSerializationData data)
        {
            base.ApplySerializationData(data);
            var dropData = data as EntityContentGroupSerializationData;
            if (dropData != null)
            {
                EntityGuid = dropData.Entity;
            }
        }

        protected override void FillDragDropSerializationData(ContentSerializationDragDropData data)
        {
            base.FillDragDropSerializationData(data);
            var dropData = data as EntityContentGroupSerializationDragDropData;
            if (dropData != null)
            {
                dropData.Entity = EntityGuid;
            }
        }

        protected override void FillSerializationData(ContentSerializationData data)
        {
            base.FillSerializationData(data);
            var dropData = data as EntityContentGroupSerializationData;
            if (dropData != null)
            {
                dropData.Entity = EntityGuid;
            }
        }
        #endregion

        #region Public Methdos
        /// <summary>
        /// Reports the entities to watch for this content. Example: if EntityGuid names an access
        /// point whose GetParentAPG returns G and the base list is [A], the result is [A, G]. If
        /// there is no proxy or the GUID is not an access point, the GUID itself is added instead.
        /// An entry already in the list is not added again.
        /// </summary>
        public override IList<Guid> GetMonitorableEntities()
        {
            Guid guid = EntityGuid;

            if (Proxy != null)
            {
                IBOAccessPoint accessPoint = Proxy.EntityManager.GetEntity<IBOAccessPoint>(guid);
                if (accessPoint != null)
                {
                    guid = accessPoint.GetParentAPG();
                }
            }

            // A null result from the base is replaced by a new empty list, so the entity can still
            // be appended.
            var list = base.GetMonitorableEntities() ?? new List<Guid>();
            if (!list.Contains(guid))
            {
                list.Add(guid);
            }
            return list;
        }

        public override ICollection<PrefetchQueryData> Prefetch()
        {
            var result = base.Prefetch();

            // Appends a query for this entity's name and parent entity flags to the base result.
            // The collection is modified in place, so the base must return a writable collection.
            result.Add(new PrefetchQueryData(EntityGuid, ValidFlags.Name | ValidFlags.ParentEntityAPG | ValidFlags.ParentEntityAP));

            return result;
        }

        public override string GetDebugSummary()
        {
            // Produces the full type name in brackets followed by the entity manager's debug text
            // for the GUID; it reads Proxy directly.
            return $"[{GetType().FullName}] {Proxy.EntityManager.GetDebugDisplayForEntity(m_entityGuid, false)}";
        }
        #endregion

        #region Protected Methods

        protected override void CloneCore(IContent clone)
        {
            base.CloneCore(clone);
            var typedClone = clone as EntityContentGroup;
            if (typedClone != null)
            {
                // Setting the GUID through the clone's own setter makes the clone refresh its
                // image and title and raise its own EntityChanged.
                typedClone.EntityGuid = EntityGuid;
            }
        }

        protected override void DetermineImage()
        {
            // Without a proxy, the image is cleared rather than looked up.
            ImageSource = Proxy != null ? EntityImage.GetSmallImage(Proxy, EntityGuid, true) : null;
        }

        protected override void DetermineTitle()
        {
            ExtractGenericTitle(EntityGuid);
        }

        protected virtual void OnEntityGuidChanged()
        {
            DetermineImage();
            DetermineTitle();

            OnEntityChanged();
        }

        #endregion

        #region Private Methods

        private void OnEntityChanged()
        {
            if (EntityChanged != null)
            {
                EntityChanged(this, EventArgs.Empty);
            }
        }

        #endregion

        /// <summary>
        /// Checks if the specified entity is contained within this content.
        /// This does not take grouping of entities into consideration.
        /// </summary>
        /// <param name="entity">The entity to look for within this content.</param>
        /// <returns>Whether the entity was found or not.</returns>
        public virtual bool ContainsEntity(Guid entity)
        {
            // Looks only at the direct items of Contents that implement IEntityContent and
            // compares their EntityGuid; it does not descend into their children.
            return Contents.OfType<IEntityContent>().Any(c => c.EntityGuid == entity);
        }
    }
}
