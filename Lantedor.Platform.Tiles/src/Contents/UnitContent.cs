using System.Linq;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;
using Lantedor.Epsilon.Common.Interfaces.Serialization;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Synergis.Common.Interfaces.Contents;
using static Lantedor.Synergis.Common.Interfaces.Contents.Content;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.Fields;
using Lantedor.Synergis.Common.Interfaces.Serialization.DragDrop;
using Lantedor.Synergis.Common.Interfaces.Services;
using Lantedor.Synergis.Common.Interfaces.Tiles;

namespace Lantedor.Synergis.Tiles.Contents
{
    /// <summary>
    ///   Represents the content of a unit and its hardware devices.
    /// </summary>
    [Lantedor.Epsilon.Common.Interfaces.Serialization.SerializationServiceSurrogate(typeof(UnitContentSerializationData))]
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    public class UnitContent : EntityContentGroup
    {
        #region Properties
        /// <summary>
        ///   Gets the unit Guid.
        /// </summary>
        public Guid Unit
        {
            get
            {
                // Unit has no storage of its own: it is the base EntityGuid, so DetermineTitle and
                // anything reading EntityGuid see the same value.
                return EntityGuid;
            }
            private set
            {
                EntityGuid = value;
                // Unit writes the "UnitGuid" field along with EntityGuid. Build and the
                // FieldsCollection constructor read the unit back from that key, so assign through
                // Unit rather than EntityGuid directly.
                this.EnsureFieldValue("UnitGuid", value);
            }
        }

        /// <summary>
        ///   Indicates if this object is serializable.
        /// </summary>
        public override bool IsSerializable { get { return true; } }
        #endregion

        #region Constructor
        /// <summary>
        ///   Initializes a new instance of the UnitContent class.
        /// </summary>
        /// <remarks>
        ///     The purpose of this constructor is to support serialization.
        /// </remarks>
        protected UnitContent()
        {
        }

        /// <summary>
        ///   Initializes a new instance of the UnitContent class.
        /// </summary>
        /// <param name="unit">Specifies the unit Guid.</param>
        internal UnitContent(Guid unit)
        {
            Unit = unit;
        }

        /// <summary>
        ///   Initializes a new instance of the UnitContent class.
        /// </summary>
        /// <param name="data">Specifies the build data.</param>
        internal UnitContent(FieldsCollection data) : base(data)
        {
            // Assigned through the property so EntityGuid follows the "UnitGuid" value in the
            // build data.
            Unit = data.GetValueOrDefault<Guid>("UnitGuid");
        }
        #endregion

        #region Methods
        #region Build
        /// <summary>
        ///   Builds an IContent when required from the specified datum.
        /// </summary>
        /// <param name="workspace">Specifies the context.</param>
        /// <param name="data">Specifies the build datum.</param>
        /// <returns>Returns the built UnitContent.</returns>
        public static UnitContent Build(IWorkspace workspace, FieldsCollection data)
        {
            if (workspace == null) {
                throw new ArgumentNullException("workspace");
            }

            UnitContent container = null;

            Guid unit = data.GetValueOrDefault<Guid>("UnitGuid");

            IBOLprUnit lprUnit = workspace.Proxy.EntityManager.GetEntity<IBOLprUnit>(unit);
            // Build returns null when the Guid does not resolve to an IBOLprUnit, so callers must
            // handle null.
            if (lprUnit != null) {
                container = new UnitContent(data);
                // The container is initialized with the workspace before any sub-content is merged
                // into it.
                container.Initialize(workspace);

                ITileContentBuilderService contentBuilderService = workspace.Services.Get<ITileContentBuilderService>();
                // Without the builder service the unit content is still returned, initialized but
                // with no merged children.
                if (contentBuilderService != null) {
                    List<Guid> entityGuids = new List<Guid>();
                    foreach (Guid deviceGuid in lprUnit.Devices) {
                        IBODevice device = workspace.Proxy.EntityManager.GetEntity<IBODevice>(deviceGuid);
                        // Devices that do not resolve are skipped. Only their children end up in
                        // the content, never the devices themselves.
                        if (device != null) {
                            entityGuids.AddRange(device.Children);
                        }
                    }

                    // Two devices can list the same child, so the gathered Guids are deduplicated
                    // and each child is built and merged once. With devices listing {A, B} and {B,
                    // C}, sub-contents are built for A, B and C only.
                    foreach (Guid entityGuid in entityGuids.Distinct()) {
                        // Each child gets its sub-contents from every registered extension, with
                        // no parent and no extra build fields.
                        IList<ITileContent> subContents = contentBuilderService.BuildSubContents(entityGuid, new FieldsCollection());
                        if (subContents != null) {
                            foreach (ITileContent subContent in subContents) {
                                // A single child can yield several sub-contents, and all of them
                                // are merged into this one unit content.
                                container.Merge(subContent);
                            }
                        }
                    }
                }
            }

            return container;
        }
        #endregion

        #region SerializableData
        /// <summary>
        ///   Serializes the object.
        /// </summary>
        /// <returns>Returns an object or null.</returns>
        public override object SerializeSurrogate()
        {
            UnitContentSerializationData data = new UnitContentSerializationData();
            FillSerializationData(data);
            return data;
        }

        /// <summary>
        ///   Deserializes the object.
        /// </summary>
        /// <param name="workspace">Specifies workspace.</param>
        /// <param name="obj">Specifies the object to deserialize.</param>
        /// <returns>Returns an object or null.</returns>
        public override object DeserializeSurrogate(IWorkspace workspace, object obj)
        {
            UnitContentSerializationData data = obj as UnitContentSerializationData;

            ApplySerializationData(data);

            return this;
        }

        /// <summary>
        ///   Serializes the object for drag and drop operation.
        /// </summary>
        /// <returns>Returns an object or null.</returns>
        public override object SerializeDragDropSurrogate()
        {
            UnitContentSerializationDragDropData data = new UnitContentSerializationDragDropData();
            FillDragDropSerializationData(data);
            return data;
        }

        /// <summary>
        ///   Applies the DragDrop data to the current content.
        /// </summary>
        /// <param name="workspace">Specifies the workspace.</param>
        /// <param name="data">Specifies the DragDrop data.</param>
        protected override void ApplyDragDropSerializationData(IWorkspace workspace, ContentSerializationDragDropData data)
        {
            // Base group data is applied first. Unit is overwritten only when the payload is the
            // unit-specific type; otherwise the current Unit stays.
            base.ApplyDragDropSerializationData(workspace, data);

            UnitContentSerializationDragDropData unitContentSerializationDragDropData = data as UnitContentSerializationDragDropData;
            if (unitContentSerializationDragDropData != null) {
                // Set through the property so the "UnitGuid" field is refreshed too.
                Unit = unitContentSerializationDragDropData.Unit;
            }
        }

        /// <summary>
        ///   Applies the serialized data to the current content.
        /// </summary>
        /// <param name="data">Specifies the serialized data.</param>
        protected override void ApplySerializationData(ContentSerializationData data)
        {
            // Same order as the drag-and-drop path: base data first, then Unit when the payload
            // carries it.
            base.ApplySerializationData(data);

            UnitContentSerializationData unitContentSerializationData = data as UnitContentSerializationData;
            if (unitContentSerializationData != null) {
                Unit = unitContentSerializationData.Unit;
            }
        }

        /// <summary>
        ///   Calculates the Title of Entity Content.
        /// </summary>
        protected override void DetermineTitle()
        {
            // The title is derived from the unit Guid alone.
            ExtractGenericTitle(Unit);
        }

        /// <summary>
        ///   Fills the DragDrop serialization data.
        /// </summary>
        /// <param name="data">Specifies the serialization data.</param>
        protected override void FillDragDropSerializationData(ContentSerializationDragDropData data)
        {
            // Base fields are written first, then Unit. A payload of another type gets only the
            // base fields.
            base.FillDragDropSerializationData(data);

            UnitContentSerializationDragDropData unitContentSerializationDragDropData = data as UnitContentSerializationDragDropData;
            if (unitContentSerializationDragDropData != null) {
                unitContentSerializationDragDropData.Unit = Unit;
            }
        }

        /// <summary>
        ///   Fills the serialization data.
        /// </summary>
        /// <param name="data">Specifies the serialization data.</param>
        protected override void FillSerializationData(ContentSerializationData data)
        {
            // Base fields first, then Unit, only for the unit-specific payload type.
            base.FillSerializationData(data);

            UnitContentSerializationData unitContentSerializationData = data as UnitContentSerializationData;
            if (unitContentSerializationData != null) {
                unitContentSerializationData.Unit = Unit;
            }
        }
        #endregion
        #endregion

        #region Nested Types
        #region UnitContentSerializationData class
        /// <summary>
        ///   Contains serialized version of the UnitContent.
        /// </summary>
        [DataContract(Name = "UnitContent", Namespace = "Lantedor.Synergis.Tiles.Contents")]
        [SerializationServiceSurrogate(typeof(UnitContent))]
        protected class UnitContentSerializationData : TileContentGroup.TileContentGroupSerializationData
        {
            /// <summary>
            /// Gets or sets the unit Guid.
            /// </summary>
            [DataMember(Name = "Unit")]
            public Guid Unit { get; set; }
        }
        #endregion

        #region UnitContentSerializationDragDropData class
        /// <summary>
        /// Contains serialized version of the UnitContent.
        /// </summary>
        /// <remarks>Class needs to stay public because of serialization.</remarks>
        [SerializationDragDropServiceSurrogate(typeof(UnitContent))]
        [System.Xml.Serialization.XmlType("UnitContent")]
        public class UnitContentSerializationDragDropData : TileContentGroup.TileContentGroupSerializationDragDropData
        {
            /// <summary>
            /// Gets or sets the unit Guid.
            /// </summary>
            [System.Xml.Serialization.XmlAttribute("Unit")]
            public Guid Unit { get; set; }
        }
        #endregion
        #endregion
    }
}
