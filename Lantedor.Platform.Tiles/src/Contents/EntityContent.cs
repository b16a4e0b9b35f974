using System;
using System.Collections.Generic;
using System.Windows;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using static Lantedor.Synergis.Common.Interfaces.Contents.Content;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Platform.Common.Core;
using Lantedor.Synergis.Common.Interfaces.Serialization.DragDrop;
using Lantedor.Epsilon.Common.Interfaces.Serialization;
using Lantedor.Synergis.Common.Interfaces.Contents;
using Lantedor.Synergis.Common.Interfaces.Fields;
using Lantedor.Synergis.Common.Interfaces.Tiles;
using Lantedor.Epsilon.Common.Interfaces.Pages;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Epsilon.Common.Interfaces.Commands;

namespace Lantedor.Synergis.Tiles.Contents
{
    using PrefetchQueryData = Lantedor.Synergis.Common.Interfaces.Contents.PrefetchQueryData;
    /// <summary>
    /// Used to represent any entity of <see cref="IBOEntity"/>
    /// It can be a device, an user, a task etc.
    /// </summary>
    [SerializationServiceSurrogate(typeof(EntityContent.EntityContentSerializationData))]
    public class EntityContent : TileContent, IEntityContent
    {
        #region Event

        /// <summary>
        /// Occurrs when the entity changes.
        /// </summary>
        public event EventHandler EntityChanged;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the entity guid.
        /// </summary>
        public Guid EntityGuid
        {
            get
            {
                return m_entityGuid;
            }
            protected set
            {
                // Change handling runs only for a new value. Assigning the same guid refreshes
                // nothing and raises no event.
                if (value != m_entityGuid)
                {
                    m_entityGuid = value;
                    OnEntityGuidChanged();
                }
            }
        }

        /// <summary>
        /// Gets whether the entity exists.
        /// </summary>
        public override bool IsValid => Proxy != null && Proxy.EntityManager.GetEntity<IBOEntity>(EntityGuid) != null;

        #endregion

        #region Fields

        private Guid m_entityGuid = Guid.Empty;

        #endregion

        #region Construction/copy/destruction

        /// <summary>
        /// Initializes a new instance of the <see cref="EntityContent"/> class.
        /// </summary>
        public EntityContent(Guid entity)
        {
            // The field starts as Guid.Empty, so a non-empty guid calls the virtual
            // OnEntityGuidChanged from this constructor. Overrides in derived classes then run
            // before their own constructor bodies. Guid.Empty triggers nothing.
            EntityGuid = entity;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EntityContent"/> class.
        /// </summary>
        public EntityContent()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EntityContent"/> class.
        /// </summary>
        /// <param name="data">The data.</param>
        protected EntityContent(FieldsCollection data)
            : base(data)
        {
        }

        #endregion

        #region ISerializableSurrogate Members

        /// <summary>
        /// Serializes the surrogate.
        /// </summary>
        /// <returns>The serialized content.</returns>
        public override object SerializeSurrogate()
        {
            EntityContentSerializationData surrogate = new EntityContentSerializationData();
            FillSerializationData(surrogate);
            return surrogate;
        }

        /// <summary>
        /// Deserializes the surrogate.
        /// </summary>
        /// <param name="workspace">The workspace.</param>
        /// <param name="obj">The object.</param>
        /// <returns>The deserialized content.</returns>
        public override object DeserializeSurrogate(IWorkspace workspace, object obj)
        {
            ApplySerializationData(obj as EntityContentSerializationData);

            return this;
        }
        #endregion

        #region IDragDropSerializableSurrogate Members

        /// <summary>
        /// Serializes the drag and drop surrogate.
        /// </summary>
        /// <returns>The serialized content.</returns>
        public override object SerializeDragDropSurrogate()
        {
            EntityContentSerializationDragDropData surrogate = new EntityContentSerializationDragDropData();
            FillDragDropSerializationData(surrogate);
            return surrogate;
        }

        /// <summary>
        /// Applies the drag drop serialization data.
        /// </summary>
        /// <param name="workspace">The workspace.</param>
        /// <param name="data">The data.</param>
        protected override void ApplyDragDropSerializationData(IWorkspace workspace, ContentSerializationDragDropData data)
        {
            base.ApplyDragDropSerializationData(workspace, data);
            EntityContentSerializationDragDropData entityContentData = data as EntityContentSerializationDragDropData;

            if (entityContentData != null)
            {
                this.EntityGuid = entityContentData.Entity;
            }
        }

        /// <summary>
        /// Applies the serialization data.
        /// </summary>
        /// <param name="data">The data.</param>
        protected override void ApplySerializationData(ContentSerializationData data)
        {
            base.ApplySerializationData(data);
            EntityContentSerializationData entityContentData = data as EntityContentSerializationData;

            if (entityContentData != null)
            {
                this.EntityGuid = entityContentData.Entity;
            }
        }

        /// <summary>
        /// Fills the drag drop serialization data.
        /// </summary>
        /// <param name="data">The data to fill.</param>
        protected override void FillDragDropSerializationData(ContentSerializationDragDropData data)
        {
            base.FillDragDropSerializationData(data);

            EntityContentSerializationDragDropData entityContentData = data as EntityContentSerializationDragDropData;

            if (entityContentData != null)
            {
                entityContentData.Entity = this.EntityGuid;
            }
        }

        /// <summary>
        /// Fills the serialization data.
        /// </summary>
        /// <param name="data">The data to fill.</param>
        protected override void FillSerializationData(ContentSerializationData data)
        {
            base.FillSerializationData(data);
            EntityContentSerializationData entityContentData = data as EntityContentSerializationData;
            if (entityContentData != null)
            {
                entityContentData.Entity = this.EntityGuid;
            }
        }

        #endregion

        #region Other methods

        /// <inheritdoc />
        public override IList<Guid> GetMonitorableEntities()
        {
            Guid entityGuid = EntityGuid;

            if (Proxy != null)
            {
                // An access point is monitored through its parent access point group. Any other
                // entity, or any entity when there is no proxy, is monitored by its own guid.
                var accessPoint = Proxy.EntityManager.GetEntity<IBOAccessPoint>(entityGuid);
                if (accessPoint != null)
                {
                    entityGuid = accessPoint.GetParentAPG();
                }
            }

            // A null base result starts a new list. The guid is added only if it is not already
            // present.
            var entityList = base.GetMonitorableEntities() ?? new List<Guid>();

            if (!entityList.Contains(entityGuid))
            {
                entityList.Add(entityGuid);
            }

            return entityList;
        }

        /// <summary>
        /// Gets a string that describes the structure of the tile.
        /// </summary>
        /// <returns></returns>
        public override string GetDebugSummary()
        {
            return "[" + this.GetType().FullName + "] " + Proxy.EntityManager.GetDebugDisplayForEntity(this.m_entityGuid, false);
        }

        /// <summary>
        /// Copy this content to the clone.
        /// </summary>
        /// <param name="clone">The clone.</param>
        protected override void CloneCore(IContent clone)
        {
            base.CloneCore(clone);
            EntityContent toClone = clone as EntityContent;
            if (toClone != null)
            {
                // Writes the field directly and bypasses the setter. The clone gets no image or
                // title refresh and raises no EntityChanged.
                toClone.m_entityGuid = m_entityGuid;
            }
        }

        /// <summary>
        /// Determines the image, simply display the entity icon.
        /// </summary>
        protected override void DetermineImage()
        {
            // Without a proxy the tile shows no image.
            ImageSource = (Proxy != null) ? EntityImage.GetSmallImage(Proxy, EntityGuid) : null;
        }

        /// <summary>
        /// Called when the entity GUID changed.
        /// </summary>
        protected virtual void OnEntityGuidChanged()
        {
            // Image and title are refreshed before EntityChanged fires, so handlers see the new
            // values.
            DetermineImage();
            DetermineTitle();
            OnEntityChanged();
        }

        /// <summary>
        /// Prefetch all data. When the tile changes, all entities have to be saved in the server.
        /// </summary>
        /// <returns>Returns an ICollection.</returns>
        public override ICollection<PrefetchQueryData> Prefetch()
        {
            // base.Prefetch must return a non-null collection that accepts Add.
            ICollection<PrefetchQueryData> datas = base.Prefetch();
            // An empty guid adds no prefetch request.
            if (EntityGuid != Guid.Empty)
            {
                datas.Add(new PrefetchQueryData(EntityGuid, ValidFlags.Security));
            }

            return datas;
        }

        /// <summary>
        /// Called when the entity changed
        /// </summary>
        private void OnEntityChanged()
        {
            // Nothing is raised when there are no subscribers.
            if (EntityChanged != null)
            {
                EntityChanged(this, EventArgs.Empty);
            }
        }

        #endregion


        #region EntityContentSerializationData class.

        /// <summary>
        /// EntityContentSerializationData class.
        /// </summary>
        [DataContract(Name = "EntityContent", Namespace = "Lantedor.Synergis.Tiles.Contents")]
        [SerializationServiceSurrogate(typeof(EntityContent))]
        protected class EntityContentSerializationData : TileContentSerializationData
        {

            /// <summary>
            /// Gets the entity.
            /// </summary>
            /// <remarks>
            /// Entity property is serialized as Generic (DataMember).
            /// </remarks>
            [DataMember(Name = "Entity")]
            public Guid Entity { get; set; }
        }
        #endregion

        #region ContentSerializationDragDropData class.

        /// <summary>
        /// ContentSerializationDragDropData used to serialize an EntityContent.
        /// </summary>
        [SerializationDragDropServiceSurrogate(typeof(EntityContent))]
        [XmlType("EntityContent")]
        public class EntityContentSerializationDragDropData : ContentSerializationDragDropData
        {

            /// <summary>
            /// Gets the entity.
            /// </summary>
            /// <remarks>
            /// Entity property is serialized as Generic (XmlAttribute).
            /// </remarks>
            [XmlAttribute("Entity")]
            public Guid Entity { get; set; }
        }
        #endregion
    }
}
