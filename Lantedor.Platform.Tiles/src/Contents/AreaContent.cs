using System;
using System.Collections.Generic;
using System.Windows;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using Lantedor.Synergis.Common.Interfaces.Contents;
using static Lantedor.Synergis.Common.Interfaces.Contents.Content;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.Serialization.DragDrop;
using Lantedor.Epsilon.Common.Interfaces.Serialization;
using Lantedor.Synergis.Common.Interfaces.Fields;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Epsilon.Common.Interfaces.Commands;

namespace Lantedor.Synergis.Tiles.Contents
{
    /// <summary>
    /// Used typically to represent a <see cref="Area"/>
    /// </summary>
    [SerializationServiceSurrogate(typeof(AreaContent.AreaContentSerializationData))]
    public class AreaContent : AccessPointGroupContent
    {
        #region Properties
        /// <summary>
        /// Gets the access point group.
        /// </summary>
        public Guid Area
        {
            // Area is another name for AccessPointGroup. Setting it also updates EntityGuid and
            // calls EnsureFieldValue with "AccessPointGroupGuid".
            get { return AccessPointGroup; }
            private set
            {
                AccessPointGroup = value;
            }
        }

        /// <summary>
        /// Gets an indicator if the content is serializable or not.
        /// </summary>
        public override bool IsSerializable => true;

        private IBOArea AreaEntity
        {
            get
            {
                // Returns null when there is no proxy or it is logged off. Otherwise it returns
                // whatever the entity manager gives for the guid.
                if (Proxy != null && Proxy.IsLoggedOn)
                {
                    IBOArea area = Proxy.EntityManager.GetEntity<IBOArea>(Area);

                    return area;
                }

                return null;
            }
        }

        #endregion

        #region Construction/copy/destruction.

        /// <summary>
        /// Initializes a new instance of the <see cref="AreaContent"/> class.
        /// </summary>
        protected AreaContent()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AreaContent"/> class.
        /// </summary>
        public AreaContent(Guid area)
        {
            Area = area;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AreaContent"/> class.
        /// </summary>
        /// <param name="data">The data.</param>
        public AreaContent(FieldsCollection data) : base(data)
        {
            // The base constructor already set the same guid from the same key, so this leaves
            // EntityGuid unchanged.
            Area = data.GetValueOrDefault<Guid>("AccessPointGroupGuid");
        }
        #endregion

        #region ISerializableSurrogate members.

        /// <summary>
        /// Deserializes the surrogate.
        /// </summary>
        /// <param name="workspace">The workspace.</param>
        /// <param name="obj">The object.</param>
        /// <returns>The deserialized content.</returns>
        public override object DeserializeSurrogate(IWorkspace workspace, object obj)
        {
            // Data saved by a plain access point group arrives here as null, because the cast
            // accepts only AreaContentSerializationData.
            ApplySerializationData(obj as AreaContentSerializationData);

            return this;
        }

        /// <summary>
        /// Serializes the surrogate of drag and drop operation.
        /// </summary>
        /// <returns>
        /// The serialized content.
        /// </returns>
        public override object SerializeDragDropSurrogate()
        {
            AreaContentSerializationDragDropData data = new AreaContentSerializationDragDropData();
            FillDragDropSerializationData(data);
            return data;
        }

        /// <summary>
        /// Serializes the surrogate.
        /// </summary>
        /// <returns>
        /// The serialized content.
        /// </returns>
        public override object SerializeSurrogate()
        {
            AreaContentSerializationData data = new AreaContentSerializationData();
            FillSerializationData(data);
            return data;
        }
        #endregion

        /// <summary>
        /// Adds the commands handlers.
        /// </summary>
        protected override void AddCommandHandlers()
        {
            base.AddCommandHandlers();

            // AreaEntity is null when the proxy is missing or logged off, and it is passed as is.
            Workspace.CommandManager.EvaluateCommand(WorkspaceCommands.StartRecordingRecursive, AreaEntity);
        }

        #region Other methods.
        /// <summary>
        /// Applies the drag drop serialization data.
        /// </summary>
        /// <param name="workspace">The workspace.</param>
        /// <param name="data">The data.</param>
        protected override void ApplyDragDropSerializationData(IWorkspace workspace, ContentSerializationDragDropData data)
        {
            base.ApplyDragDropSerializationData(workspace, data);
            AreaContentSerializationDragDropData areaContentData = data as AreaContentSerializationDragDropData;
            if (areaContentData != null)
            {
                // Area aliases the inherited AccessPointGroup, which the base has already applied,
                // so this assigns the same value again.
                Area = areaContentData.Area;
            }
        }

        /// <summary>
        /// Applies the serialization data.
        /// </summary>
        /// <param name="data">The data.</param>
        protected override void ApplySerializationData(ContentSerializationData data)
        {
            base.ApplySerializationData(data);
            AreaContentSerializationData areaData = data as AreaContentSerializationData;
            if (areaData != null)
            {
                // Area is a separate data member from the inherited AccessPointGroup. It is
                // applied after the base, so it wins when the two differ.
                Area = areaData.Area;
            }
        }

        /// <summary>
        /// Copy this content to the clone.
        /// </summary>
        /// <param name="clone">The clone.</param>
        protected override void CloneCore(IContent clone)
        {
            base.CloneCore(clone);
            AreaContent toClone = clone as AreaContent;
            if (toClone != null)
            {
                // As in the base, the guid already matches here, so only EnsureFieldValue runs
                // again.
                toClone.Area = Area;
            }
        }

        /// <summary>
        /// Fills the drag drop serialization data.
        /// </summary>
        /// <param name="data">The data to fill.</param>
        protected override void FillDragDropSerializationData(ContentSerializationDragDropData data)
        {
            base.FillDragDropSerializationData(data);
            AreaContentSerializationDragDropData entityContentData = data as AreaContentSerializationDragDropData;
            if (entityContentData != null)
            {
                // Only the inherited AccessPointGroup attribute reaches the XML, because Area is
                // ignored by the serializer.
                entityContentData.Area = Area;
            }
        }

        /// <summary>
        /// Fills the serialization data.
        /// </summary>
        /// <param name="data">The data to fill.</param>
        protected override void FillSerializationData(ContentSerializationData data)
        {
            base.FillSerializationData(data);
            AreaContentSerializationData entityContentData = data as AreaContentSerializationData;
            if (entityContentData != null)
            {
                // The inherited AccessPointGroup member and Area are both written with the same
                // guid.
                entityContentData.Area = Area;
            }
        }
        #endregion


        #region AreaContentSerializationDragDropData class.

        /// <summary>
        /// ContentSerializationDragDropData used to serialize an AreaContent.
        /// </summary>
        [SerializationDragDropServiceSurrogate(typeof(AreaContent))]
        [XmlType("AreaContent")]
        public class AreaContentSerializationDragDropData : AccessPointGroupContentGroupSerializationDragDropData
        {

            /// <summary>
            /// Gets the entity.
            /// </summary>
            /// <remarks>
            /// Entity property is serialized as Generic (XmlIgnore).
            /// </remarks>
            [XmlIgnore]
            public Guid Area
            {
                // Pure alias of the inherited property. XmlIgnore keeps the guid from being
                // written twice.
                get
                {
                    return AccessPointGroup;
                }

                set
                {
                    AccessPointGroup = value;
                }
            }
        }
        #endregion

        #region AreaContentSerializationData class.

        /// <summary>
        /// AreaContentSerializationData used to serialize an AreaContent.
        /// </summary>
        [DataContract(Name = "AreaContent", Namespace = "Lantedor.Synergis.Tiles.Contents")]
        [SerializationServiceSurrogate(typeof(AreaContent))]
        protected class AreaContentSerializationData : AccessPointGroupContentSerializationData
        {
            /// <summary>
            /// Gets the entity.
            /// </summary>
            /// <remarks>
            /// Entity property is serialized as Generic (DataMember).
            /// </remarks>
            [DataMember(Name = "Area")]
            public Guid Area { get; set; }
        }
        #endregion
    }
}
