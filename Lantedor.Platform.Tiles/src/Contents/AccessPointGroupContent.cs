/*
 * Represents an access point group as a tile content, identified by one Guid that the
 * AccessPointGroup property keeps in both the inherited EntityGuid and the "AccessPointGroupGuid"
 * field. Build is the factory. It resolves the Guid through the workspace proxy and creates an
 * AreaContent when the entity is an area, or a plain AccessPointGroupContent otherwise. For areas,
 * AddSubContents gathers map, web, camera and sequence contents, and Build merges them into the
 * new group after initializing it. Two parallel serialization paths exist, a data-contract
 * surrogate and an XML drag-drop surrogate. Each has Fill and Apply overrides that run the base
 * class first and then copy the Guid. DetermineTitle runs again on every change of Current, so the
 * title reflects the selected sub-content.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.Contents;
using static Lantedor.Synergis.Common.Interfaces.Contents.Content;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.Fields;
using Lantedor.Synergis.Common.Interfaces.Serialization.DragDrop;
using Lantedor.Synergis.Common.Interfaces.Services;
using Lantedor.Epsilon.Common.Interfaces.Serialization;
using Lantedor.Sentinel.Common.DataSet.EntityQuery;
using Lantedor.Sentinel.Common.Interfaces.ReportQuery;
using Lantedor.Synergis.Common.Interfaces.Tiles;
using Mode = Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.TilePluginDisplayMode;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Epsilon.Common.Interfaces.Commands;
using Lantedor.Synergis.Windows.Data.FeatureManager;

namespace Lantedor.Synergis.Tiles.Contents
{
    /// <summary>
    /// Content that represents a AccessPointGroup in the Synergis.
    /// </summary>
    [SerializationServiceSurrogate(typeof(AccessPointGroupContent.AccessPointGroupContentSerializationData))]
    public class AccessPointGroupContent : EntityContentGroup, ISequenceableContent
    {
        #region Properties.

        /// <summary>
        /// Gets the access point group.
        /// </summary>
        public Guid AccessPointGroup
        {
            // Reads the Guid back from the inherited entity identity, so this property and
            // EntityGuid always agree.
            get { return EntityGuid; }
            protected set
            {
                EntityGuid = value;
                // Passes the Guid to EnsureFieldValue under the same "AccessPointGroupGuid" key
                // that the FieldsCollection constructor and Build read, so the field data carries
                // the current value.
                EnsureFieldValue("AccessPointGroupGuid", value);
            }
        }

        /// <summary>
        /// Gets if the sequence automatically starts following changes in the SequenceSelectionContent.
        /// </summary>
        public bool AutomaticSequenceStart => false;

        /// <summary>
        /// Indicate if the content is currently running.
        /// </summary>
        public bool IsRunning { get; set; }

        /// <summary>
        /// Gets an indicator if the content is serializable or not.
        /// </summary>
        public override bool IsSerializable => true;
        #endregion

        #region Construction/copy/destruction.

        /// <summary>
        /// Initializes a new instance of the <see cref="AccessPointGroupContent"/> class.
        /// </summary>
        /// <param name="data">The data.</param>
        public AccessPointGroupContent(FieldsCollection data) : base(data)
        {
            // Reads the key with GetValueOrDefault, so a collection without "AccessPointGroupGuid"
            // gives a default Guid rather than failing here.
            AccessPointGroup = data.GetValueOrDefault<Guid>("AccessPointGroupGuid");
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AccessPointGroupContent"/> class.
        /// </summary>
        protected AccessPointGroupContent()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AccessPointGroupContent"/> class.
        /// </summary>
        /// <param name="accessPointGroup">The accessPointGroup.</param>
        internal AccessPointGroupContent(Guid accessPointGroup)
        {
            // Sets only the Guid through the property; no FieldsCollection is handed to a base
            // constructor on this path.
            AccessPointGroup = accessPointGroup;
        }
        #endregion

        #region Static methods.

        /// <summary>
        /// Builds a <see cref="AccessPointGroupContent" /> based on the given data
        /// </summary>
        /// <param name="workspace">The workspace.</param>
        /// <param name="data">The data.</param>
        /// <returns>
        /// The created tile content; <see langword="null" /> if it cannot be created
        /// </returns>
        public static AccessPointGroupContent Build(IWorkspace workspace, FieldsCollection data)
        {
            // Both stay null unless the entity is found, so Build returns null for an unknown
            // Guid.
            AccessPointGroupContent content = null;
            List<ITileContent> subContents = null;

            Guid guid = data.GetValueOrDefault<Guid>("AccessPointGroupGuid");

            // The lookup decides the concrete type. A Guid the entity manager cannot resolve as an
            // access point group produces no content.
            var apg = workspace.Proxy.EntityManager.GetEntity<IBOAccessPointGroup>(guid);
            if (apg != null)
            {
                // Areas get the AreaContent subclass, and their sub-contents are built before the
                // group is initialized. The new content is passed as the parent group so that
                // sub-content builders can refer to it.
                if (apg.Type == EntityType.Area)
                {
                    content = new AreaContent(data);
                    subContents = AddSubContents(workspace, (IBOArea)apg, content);
                }
                else
                {
                    content = new AccessPointGroupContent(data);
                }
            }

            if (content != null)
            {
                // Initialization happens before any merge, so the sub-contents join a group that
                // already has its workspace.
                content.Initialize(workspace);

                if (subContents != null)
                {
                    foreach (var subContent in subContents)
                    {
                        // Merges in list order, which AddSubContents has already sorted by
                        // FullPathTitle.
                        content.Merge(subContent);
                    }
                }
            }

            return content;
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
            // The as-cast turns a surrogate of any other type into null before it reaches
            // ApplySerializationData.
            ApplySerializationData(obj as AccessPointGroupContentSerializationData);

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
            // The XML drag-drop surrogate class is the base of AreaContent's drag-drop class, so
            // the as-casts in the drag-drop Fill and Apply overrides also match area data.
            AccessPointGroupContentGroupSerializationDragDropData data = new AccessPointGroupContentGroupSerializationDragDropData();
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
            // The data-contract surrogate is likewise the base of AreaContent's class, so
            // FillSerializationData recognises both.
            AccessPointGroupContentSerializationData data = new AccessPointGroupContentSerializationData();
            FillSerializationData(data);
            return data;
        }
        #endregion
        #region Other methods.

        /// <summary>
        /// Applies the drag drop serialization data.
        /// </summary>
        /// <param name="workspace">The workspace.</param>
        /// <param name="data">The data.</param>
        protected override void ApplyDragDropSerializationData(IWorkspace workspace, ContentSerializationDragDropData data)
        {
            base.ApplyDragDropSerializationData(workspace, data);
            // When the data is not this drag-drop type, only the base state is applied and the
            // Guid keeps its current value.
            AccessPointGroupContentGroupSerializationDragDropData accessPointGroupContentGroupData = data as AccessPointGroupContentGroupSerializationDragDropData;
            if (accessPointGroupContentGroupData != null)
            {
                AccessPointGroup = accessPointGroupContentGroupData.AccessPointGroup;
            }
        }

        /// <summary>
        /// Applies the serialization data.
        /// </summary>
        /// <param name="data">The data.</param>
        protected override void ApplySerializationData(ContentSerializationData data)
        {
            base.ApplySerializationData(data);
            // Same rule as the drag-drop path: a null or foreign surrogate leaves the Guid
            // untouched after the base data is applied.
            AccessPointGroupContentSerializationData accessPointGroupData = data as AccessPointGroupContentSerializationData;
            if (accessPointGroupData != null)
            {
                AccessPointGroup = accessPointGroupData.AccessPointGroup;
            }
        }

        /// <summary>
        /// Copy this content to the clone.
        /// </summary>
        /// <param name="clone">The clone.</param>
        protected override void CloneCore(IContent clone)
        {
            base.CloneCore(clone);
            AccessPointGroupContent toClone = clone as AccessPointGroupContent;
            if (toClone != null)
            {
                // Assigns through the property so the clone's field data is updated along with its
                // EntityGuid.
                toClone.AccessPointGroup = AccessPointGroup;
            }
        }

        /// <summary>
        /// Determines the title.
        /// </summary>
        protected override void DetermineTitle()
        {
            // Rebuilds the title from the group's own Guid before any suffix is added.
            ExtractGenericTitle(this.AccessPointGroup);

            // Suffixes only when the group is packed and its selected sub-content has a different
            // title. For example, group "Lobby" with current "Door A" becomes "Lobby (Door A)".
            // The inequality check prevents "Lobby (Lobby)", and the logical id is taken from the
            // selection.
            if (!IsUnpacked && Current != null && Current.Title != Title)
            {
                // Augment the apg title with the selected one.
                Title = string.Format("{0} ({1})", Title, Current.Title);
                FullPathTitle = this.Title;
                LogicalId = Current.LogicalId;
            }
        }

        /// <summary>
        /// Called when the current changed
        /// </summary>
        protected override void OnCurrentChanged()
        {
            base.OnCurrentChanged();
            // Runs after the base handler so that Current already holds the new selection when the
            // title is rebuilt.
            DetermineTitle();
        }

        /// <summary>
        /// Fills the drag drop serialization data.
        /// </summary>
        /// <param name="data">The data.</param>
        protected override void FillDragDropSerializationData(ContentSerializationDragDropData data)
        {
            base.FillDragDropSerializationData(data);
            AccessPointGroupContentGroupSerializationDragDropData accessPointGroupData = data as AccessPointGroupContentGroupSerializationDragDropData;
            if (accessPointGroupData != null)
            {
                // Writes into the drag-drop data only when it is this class's type or a subclass
                // such as the area data.
                accessPointGroupData.AccessPointGroup = AccessPointGroup;
            }
        }

        /// <summary>
        /// Fills the serialization data.
        /// </summary>
        /// <param name="data">The data.</param>
        protected override void FillSerializationData(ContentSerializationData data)
        {
            base.FillSerializationData(data);
            AccessPointGroupContentSerializationData accessPointGroupData = data as AccessPointGroupContentSerializationData;
            if (accessPointGroupData != null)
            {
                // Same matching rule as the drag-drop fill; other data types receive only the base
                // fields.
                accessPointGroupData.AccessPointGroup = AccessPointGroup;
            }
        }

        /// <summary>
        /// Returns a list that is empty when the area is null or no ITileContentBuilderService is
        /// registered. It works in stages: tile plugins as map or web contents, then cameras and
        /// sequences, then prefetching of child groups and their access points, and finally
        /// initialization and sorting.
        /// </summary>
        private static List<ITileContent> AddSubContents(IWorkspace workspace, IBOArea area, ITileContentGroup contentGroup)
        {
            var proxy = workspace.Proxy;
            var subContents = new List<ITileContent>();

            var tileContentService = workspace.Services.Get<ITileContentBuilderService>();

            if (area != null && tileContentService != null)
            {
                // One ViewWebPages privilege check gates both map and web plugin contents.
                var hasWebPagePrivilege = workspace.Privileges.HasPrivilege(Privilege.ViewWebPages);

                var additionalContents = new List<ITileContent>();

                // Add web and map content.
                var entityGuidQuery = new EntityGuidQuery();

                var subTilePluginEntities = area.GetHierarchicalChildren(EntityType.TilePlugin);
                if (subTilePluginEntities != null && hasWebPagePrivilege)
                {
                    foreach (var guid in subTilePluginEntities)
                    {
                        // Only plugins the entity manager already knows are queued, with the
                        // ValidFlags.All2 set.
                        if (proxy.EntityManager.GetEntity<IBOTilePlugin>(guid) != null)
                        {
                            entityGuidQuery.AddQuery(guid, EntityType.TilePlugin, ValidFlags.All2);
                        }
                    }

                    // Runs the batch once, and then the loop re-reads each plugin for its
                    // DisplayMode and Url.
                    proxy.EntityManager.ExecuteEntityQuery(entityGuidQuery);

                    foreach (var guid in subTilePluginEntities)
                    {
                        var entity = proxy.EntityManager.GetEntity<IBOTilePlugin>(guid);

                        if (entity != null)
                        {
                            // Display modes other than Map and Web produce no content.
                            switch (entity.DisplayMode)
                            {
                                case Mode.Map:
                                    MapContent mapContent = new MapContent(guid);
                                    mapContent.Initialize(workspace);
                                    additionalContents.Add(mapContent);
                                    break;
                                case Mode.Web:
                                    // A web plugin without a URL is skipped.
                                    if (!string.IsNullOrEmpty(entity.Url))
                                    {
                                        WebContent webContent = new WebContent(guid);
                                        webContent.Initialize(workspace);
                                        additionalContents.Add(webContent);
                                    }
                                    break;
                            }
                        }
                    }
                }

                // Cameras and sequences are added only when the feature manager reports this
                // feature as available.
                if (FeatureAvailabilityManager.Instance.IsAvailable(new[] { "5fda8299-48d2-413b-98da-f93c07964ddb" }))
                {
                    // The set collapses a Guid listed more than once, so it yields one build call.
                    // The query object still holds any plugin entries added above, and they are
                    // executed again with this batch.
                    var uniqueGuids = new HashSet<Guid>();

                    foreach (var entityGuid in area.Cameras)
                    {
                        entityGuidQuery.AddQuery(entityGuid, EntityType.Camera, ValidFlags.All2);
                        uniqueGuids.Add(entityGuid);
                    }

                    foreach (var entityGuid in area.Sequences)
                    {
                        entityGuidQuery.AddQuery(entityGuid, EntityType.Sequence, ValidFlags.All2);
                        uniqueGuids.Add(entityGuid);
                    }

                    proxy.EntityManager.ExecuteEntityQuery(entityGuidQuery);

                    foreach (var guid in uniqueGuids)
                    {
                        if (proxy.EntityManager.GetEntity<IBOEntity>(guid) != null)
                        {
                            ITileContent outputContent;
                            // Builds with the group as parent and an empty field collection; a
                            // null result adds nothing.
                            var contents = tileContentService.BuildSubContents(guid, contentGroup, new FieldsCollection(), out outputContent);
                            if (contents != null)
                            {
                                foreach (var addContent in contents)
                                {
                                    // Each built content is initialized as soon as it is created.
                                    addContent.Initialize(workspace);
                                    additionalContents.Add(addContent);
                                }
                            }
                        }
                    }
                }

                var subGroupEntities = new List<Guid>();
                // Doors and hot zones are gathered with access point groups. None of them become
                // contents; their data is only loaded into the entity manager.
                subGroupEntities.AddRange(area.GetHierarchicalChildren(EntityType.AccessPointGroup));
                subGroupEntities.AddRange(area.GetHierarchicalChildren(EntityType.Door));
                subGroupEntities.AddRange(area.GetHierarchicalChildren(EntityType.HotZone));

                // A fresh query object, so earlier camera and plugin entries are not sent again
                // with the details batch.
                entityGuidQuery = new EntityGuidQuery();

                foreach (var subGroup in subGroupEntities)
                {
                    // Children that do not resolve as an access point group are skipped.
                    var subGroupEntity = proxy.EntityManager.GetEntity<IBOAccessPointGroup>(subGroup);
                    if (subGroupEntity != null)
                    {
                        // Queues each child under its own entity type, asking for details, custom
                        // fields and site.
                        entityGuidQuery.AddQuery(subGroup, subGroupEntity.Type, ValidFlags.Details | ValidFlags.Custom | ValidFlags.Site);
                    }
                }

                // Fetch details, custom fields and site.
                proxy.EntityManager.ExecuteEntityQuery(entityGuidQuery);

                foreach (var subGroup in subGroupEntities)
                {
                    var subGroupEntity = proxy.EntityManager.GetEntity<IBOAccessPointGroup>(subGroup);
                    if (subGroupEntity != null)
                    {
                        // Runs after the details batch, so each group's Children list comes from
                        // the loaded data.
                        foreach (var child in subGroupEntity.Children)
                        {
                            var entity = proxy.EntityManager.GetEntity<IBOAccessPoint>(child);
                            if (entity != null)
                            {
                                // Adds access point entries to the same query object, so the next
                                // execution sends these together with the earlier group entries.
                                entityGuidQuery.AddQuery(child, entity.Type, ValidFlags.Entity | ValidFlags.Custom | ValidFlags.Links);
                            }
                        }
                    }
                }

                proxy.EntityManager.ExecuteEntityQuery(entityGuidQuery);

                // Initialize the content group
                contentGroup.Initialize(workspace);

                // Initialize all sub-contents and then sort them.
                foreach (var content in additionalContents)
                {
                    // Initializes every sub-content before sorting, because the titles used as
                    // sort keys are set up during initialization.
                    content.Initialize(workspace);
                }

                // The comparison is ordinal and case-sensitive. Upper-case letters sort first, so
                // "Zone" comes before "atrium".
                additionalContents.Sort((x, y) => string.CompareOrdinal(x.FullPathTitle, y.FullPathTitle));

                // Add to container
                foreach (var content in additionalContents)
                {
                    // These are the only entries the returned list ever holds.
                    subContents.Add(content);
                }
            }

            // The caller merges this list into the group.
            return subContents;
        }

        #endregion

        #region AccessPointGroupContentSerializationDragDropData class.

        /// <summary>
        /// AccessPointGroupContentGroupSerializationData used to serialize an AccessPointGroupContent.
        /// </summary>
        [SerializationDragDropServiceSurrogate(typeof(AccessPointGroupContent))]
        [XmlType("AccessPointGroupContent")]
        public class AccessPointGroupContentGroupSerializationDragDropData : TileContentGroupSerializationDragDropData
        {
            /// <summary>
            /// Gets the AccessPointGroup.
            /// </summary>
            [XmlAttribute("AccessPointGroup")]
            public Guid AccessPointGroup { get; set; }
        }
        #endregion

        #region  AccessPointGroupContentSerializationData class.

        /// <summary>
        /// AccessPointGroupContentGroupSerializationData used to serialize an AccessPointGroupContent.
        /// </summary>
        [DataContract(Name = "AccessPointGroupContent", Namespace = "Lantedor.Synergis.Tiles.Contents")]
        [SerializationServiceSurrogate(typeof(AccessPointGroupContent))]
        protected class AccessPointGroupContentSerializationData : TileContentGroupSerializationData
        {

            /// <summary>
            /// Gets the AccessPointGroup.
            /// </summary>
            [DataMember(Name = "AccessPointGroup")]
            public Guid AccessPointGroup { get; set; }
        }
        #endregion
    }
}
