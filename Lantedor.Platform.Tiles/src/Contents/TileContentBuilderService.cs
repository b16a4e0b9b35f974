using System;
using System.Collections.Generic;
using System.Data;
using System.Windows;
using Lantedor.Sentinel.Common.DataSet.EntityQuery;
using Lantedor.Sentinel.Common.Interfaces.ReportQuery;
using Lantedor.Synergis.Common.Interfaces.Components;
using Lantedor.Synergis.Common.Interfaces.Contents;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.Fields;
using Lantedor.Synergis.Common.Interfaces.Serialization;
using Lantedor.Synergis.Common.Interfaces.Serialization.DragDrop;
using Lantedor.Synergis.Common.Interfaces.Services;
using Lantedor.Synergis.Common.Interfaces.Tiles;
using Lantedor.Synergis.Tiles.Contents.Extensions;
using Lantedor.Synergis.Tiles.Helpers;
using Lantedor.Workspace;
using Lantedor.Workspace.Services;

namespace Lantedor.Synergis.Tiles.Contents
{
    /// <summary>
    ///   Build content based on extensions and allow to drag and drop tile content.
    /// </summary>
    /// <remarks>
    ///   All IRoutable objects will be encapsulated in a PageContent object.  This object
    ///   will also handle the serialization of the object based on the selection on the
    ///   current screen.
    /// </remarks>
    [GeneralService("TileContentBuilderService", 1)]
    public sealed class TileContentBuilderService : ITileContentBuilderService, IService, IWorkspaceExtension
    {
        //Fields

        /// <summary>
        /// The list of ContentBuilderExtension
        /// </summary>
        private readonly System.Collections.ObjectModel.ObservableCollection<IContentBuilderExtension> m_extensions = new System.Collections.ObjectModel.ObservableCollection<IContentBuilderExtension>();

        /// <summary>
        /// The list of ContentBuilderExtension ordered by Priority
        /// </summary>
        private readonly System.Windows.Data.ListCollectionView m_extensionsView;

        #region Properties
        /// <summary>
        /// The list of ContentBuilderExtension
        /// </summary>
        public System.Collections.ObjectModel.ReadOnlyCollection<IContentBuilderExtension> Extensions
        {
            // A read-only wrapper over m_extensions in registration order, not Priority order;
            // callers cannot modify it.
            get { return new System.Collections.ObjectModel.ReadOnlyCollection<IContentBuilderExtension>(m_extensions); }
        }

        /// <summary>
        /// Gets the workspace.
        /// </summary>
        public Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace Workspace { get; private set; }

        private IDatastoreProxy Proxy { get; set; }
        #endregion

        #region Constructor
        /// <summary>
        /// Initialize a new instance of the TileContentBuilderService class.
        /// </summary>
        public TileContentBuilderService()
        {
            m_extensionsView = new System.Windows.Data.ListCollectionView(m_extensions);
            // Every lookup iterates this view, not m_extensions, so extensions are consulted in
            // ascending Priority whatever their registration order. The sort goes by the property
            // name "Priority", so an extension must expose a property with exactly that name.
            // Items added to m_extensions later are placed by the same sort.
            m_extensionsView.SortDescriptions.Add(new System.ComponentModel.SortDescription("Priority", System.ComponentModel.ListSortDirection.Ascending));
            m_extensionsView.Refresh();
        }
        #endregion

        #region IService Interface
        /// <summary>
        /// Initialize the Service
        /// </summary>
        /// <param name="workspace">Current workspace</param>
        public void Initialize(IWorkspace workspace)
        {
            if (workspace == null) {
                throw new System.ArgumentNullException();
            }

            // Throws InvalidCastException when the workspace does not also implement the Epsilon
            // IWorkspace.
            Workspace = (Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace)workspace;
            Proxy = Workspace.Proxy;
            // Extensions published as ContentBuilder components are added only once the workspace
            // raises Initialized. Dispose detaches this handler.
            workspace.Initialized += OnWorkspaceInitialized;

            DefaultContentBuilderExtension defaultExtension = new DefaultContentBuilderExtension();
            defaultExtension.Initialize(workspace);
            // The default extension is registered here, but its position among the others comes
            // from its Priority, not from being first.
            Register(defaultExtension);
        }
        #endregion

        #region ITileContentBuilderService Interface
        /// <summary>
        /// Builds an IContent when required from the specified object.
        /// </summary>
        /// <param name="input">The object for which to build a content from.</param>
        /// <returns>Returns the built content</returns>
        public ITileContentGroup Build(object input)
        {
            return Build(input, ContentTypes.None);
        }

        /// <summary>
        /// Builds an IContent when required from the specified object.
        /// </summary>
        /// <param name="input">The object for which to build a content from.</param>
        /// <param name="contentTypes">The types of entity content to build from</param>
        /// <returns>Returns the built content</returns>
        public ITileContentGroup Build(object input, ContentTypes contentTypes)
        {
            ITileContentGroup content = null;

            // Get input data
            input = GetBuildableObject(input);

            // Ask a registered extension to build a content from the input data
            foreach (IContentBuilderExtension contentBuilder in m_extensionsView) {
                // ContentTypes.None means no filter. Otherwise the extension must share at least
                // one flag with contentTypes.
                if (contentTypes == ContentTypes.None || (contentTypes & contentBuilder.ContentTypes) > 0) {
                    // The first extension in Priority order that returns non-null wins, and the
                    // remaining extensions are not asked.
                    IContent builtContent = contentBuilder.Build(input);
                    if (builtContent != null) {
                        // Direct cast: an extension whose Build returns an IContent that is not an
                        // ITileContentGroup makes this throw InvalidCastException.
                        content = (ITileContentGroup)builtContent;
                        break;
                    }
                }
            }

            // Extensions take precedence. Text and DataObject input is read as serialized XML only
            // when none of them built content.
            if (content == null) {
                // Handle strings and data objects that may contain serialized tiles
                // Strings or DataObjects comes from copy/paste and drag/drop operations
                string text = input as string;
                if (input is System.Windows.DataObject) {
                    System.Windows.DataObject data = input as System.Windows.DataObject;
                    text = data.GetText();

                    if (string.IsNullOrEmpty(text)) {
                        // When GetText yields nothing, the data stored under the string type is
                        // tried.
                        text = data.GetData(typeof(string)) as string;
                    }
                }

                // Try to deserialize the XML string if provided. If successful,
                // the content returned must implementing ITileContentGroup...
                // If not, then we ensure ITileContent implementing objects are
                // wrapped into an ITileContentGroup object
                if (!string.IsNullOrEmpty(text)) {
                    IContent deserializedContent = BuildContentFromXml(text);
                    content = deserializedContent as ITileContentGroup;
                    if (content != null) {
                        content.Initialize(Workspace);
                    }
                    else {
                        ITileContent tileContent = deserializedContent as ITileContent;
                        if (tileContent != null) {
                            // A lone ITileContent is wrapped in a new group so callers always get
                            // an ITileContentGroup. Any other deserialized object leaves content
                            // null.
                            content = new TileContentGroup();
                            content.Initialize(Workspace, new List<IContent>() { tileContent });
                        }
                    }
                }
            }

            // Null when nothing could be built.
            return content;
        }

        /// <summary>
        /// Deserialize content from XML string.
        /// </summary>
        /// <param name="xmlData">Specifies XML string</param>
        /// <returns>Returns the deserialized tile content</returns>
        public ITileContent BuildFromXml(string xmlData)
        {
            // Null when the XML yields no IContent or the result is not an ITileContent.
            return BuildContentFromXml(xmlData) as ITileContent;
        }

        /// <summary>
        /// Creates a data object used for drag and drop operation.
        /// </summary>
        /// <param name="input">The object from which a drag and drop can occur.</param>
        /// <param name="dragSource">The drag source</param>
        /// <returns>Returns the built data object</returns>
        public DataObject BuildDraggableObject(object input, DependencyObject dragSource)
        {
            return BuildDraggableObject(input, dragSource, ContentTypes.None);
        }

        /// <summary>
        /// Creates a data object used for drag and drop operation.
        /// </summary>
        /// <param name="input">The object from which a drag and drop can occur.</param>
        /// <param name="dragSource">The drag source</param>
        /// <param name="contentTypes">Type of the content.</param>
        /// <returns>Returns the built data object</returns>
        public DataObject BuildDraggableObject(object input, DependencyObject dragSource, ContentTypes contentTypes)
        {
            DataObject dataObject = null;

            // Build the content
            ITileContentGroup content = Build(input, contentTypes);
            dataObject = DragDropHelper.BuildDataObject(Workspace, content, dragSource);

            // The original input is checked here, not the row-converted object Build works on. A
            // DataRow or DataRowView therefore adds no FieldsCollection entry; only a raw Guid or
            // FieldsCollection is also stored under its own type.
            if (input is Guid) {
                dataObject.SetData(typeof(Guid), input);
            }
            else if (input is FieldsCollection) {
                dataObject.SetData(typeof(FieldsCollection), input);
            }

            return dataObject;
        }

        /// <summary>
        /// Builds sub tile contents for the specified parent entity
        /// </summary>
        /// <param name="source">The source entity Guid</param>
        /// <param name="fields">Specifies the additional build parameters</param>
        /// <returns>Returns a list of built tile contents.</returns>
        public IList<ITileContent> BuildSubContents(Guid source, FieldsCollection fields)
        {
            ITileContent current;
            return BuildSubContents(source, null, fields, out current);
        }

        /// <summary>
        /// Builds sub tile contents for the specified parent entity
        /// </summary>
        /// <param name="source">The source entity Guid</param>
        /// <param name="parent">The parent tile container associated to the content</param>
        /// <param name="fields">Specifies the additional build parameters</param>
        /// <param name="current">The current entity contents...</param>
        /// <returns>
        /// Returns a list of built tile contents.  Some builders generate multiple contents
        /// (e.g.:  Zones generate access points content, input content, output content, etc.)
        /// </returns>
        public IList<ITileContent> BuildSubContents(Guid source, ITileContentGroup parent, FieldsCollection fields, out ITileContent current)
        {
            current = null;
            List<ITileContent> contents = new List<ITileContent>();
            foreach (IContentBuilderExtension extension in m_extensionsView) {
                ITileContent @internal;
                IList<ITileContent> externalList = extension.BuildSubContents(source, parent, fields, out @internal);

                // Unlike Build, every extension is asked here, and all non-empty results are
                // concatenated in Priority order. The result is never null; it is empty when
                // nothing was built.
                if (externalList != null && externalList.Count > 0) {
                    contents.AddRange(externalList);

                    // The first extension object that build a content for the specified source
                    // is considered to be the current content, so help pick the current by
                    // selecting the first valid one.
                    if (current == null) {
                        // current comes from the first extension with a non-empty list whose
                        // @internal is not null. If A returns two contents with @internal null and
                        // B returns one content with X, the result holds three contents and
                        // current is X.
                        current = @internal;
                    }
                }
            }

            return contents;
        }

        /// <summary>
        ///   Prefetches the content required to build all the content of a source entity.
        /// </summary>
        /// <param name="entities">The source entities</param>
        /// <param name="contentTypes">
        ///   Specifies the content types to prefetch content from. 
        ///   Does not prefetch all contents if we know which one will be built.
        /// </param>
        public void Prefetch(IEnumerable<Guid> entities, ContentTypes contentTypes)
        {
            int iteration = 0;

            EntityGuidQuery entityQuery = new EntityGuidQuery();
            // The entities sequence is enumerated here and again in every iteration below, so it
            // must yield the same Guids each time. A one-shot sequence would give the later stages
            // nothing.
            foreach (Guid entityGuid in entities) {
                entityQuery.AddQuery(entityGuid, Lantedor.Synergis.Common.Enumerations.EntityType.Unknown, Lantedor.Synergis.Common.Enumerations.ValidFlags.All);
            }

            // With no entities the first query is skipped, but the extension loop below still
            // runs.
            if (entityQuery.QueryData.Count > 0) {
                Proxy.EntityManager.ExecuteEntityQuery(entityQuery);
            }

            // The loop ends only in an iteration where no extension adds query data, so each
            // extension must stop filling the query at some iteration. The query of iteration n
            // runs before extensions are asked for iteration n + 1, so a later stage can rely on
            // entities loaded earlier.
            while (true) {
                EntityGuidQuery templateQuery = new EntityGuidQuery();
                foreach (Guid entityGuid in entities) {
                    foreach (IContentBuilderExtension extension in m_extensionsView) {
                        if (contentTypes == ContentTypes.None || (contentTypes & extension.ContentTypes) > 0) {
                            // iteration tells the extension which stage of the prefetch is being
                            // filled.
                            extension.FillPrefetchQuery(templateQuery, entityGuid, iteration);
                        }
                    }
                }

                // No query data to process, stop loop
                if (templateQuery.QueryData.Count <= 0) {
                    break;
                }

                // Execute query and continue with the next iterations if required...
                Proxy.EntityManager.ExecuteEntityQuery(templateQuery);

                iteration++;
            }
        }

        /// <summary>
        /// Registers a ContentBuilderExtension object
        /// </summary>
        /// <param name="extension">The object to register</param>
        public void Register(Lantedor.Synergis.Common.Interfaces.Contents.IContentBuilderExtension extension)
        {
            // There is no duplicate check, so an extension registered twice is consulted twice.
            m_extensions.Add(extension);
        }

        /// <summary>
        /// Unregisters a ContentBuilderExtension
        /// </summary>
        /// <param name="extension">The object to unregister</param>
        public void Unregister(Lantedor.Synergis.Common.Interfaces.Contents.IContentBuilderExtension extension)
        {
            if (m_extensions.Contains(extension)) {
                // Remove takes out one occurrence only.
                m_extensions.Remove(extension);
            }
        }
        #endregion

        #region Methods
        #region Private Methods
        /// <summary>
        /// Deserialize the content from XML string.
        /// </summary>
        /// <param name="xmlData">XML string</param>
        /// <returns>Returns the deserialized tile content</returns>
        private IContent BuildContentFromXml(string xmlData)
        {
            IContent content = null;
            // Returns null without calling the service when Initialize has not run or the string
            // is null or empty.
            if (Workspace != null && !string.IsNullOrEmpty(xmlData)) {
                ISerializationDragDropService service = Workspace.Services.Get<ISerializationDragDropService>();
                if (service != null) {
                    // A deserialized object that is not an IContent comes back as null.
                    content = service.Deserialize(xmlData) as IContent;
                }
            }

            return content;
        }

        /// <summary>
        /// Get the object used to build content from...
        /// </summary>
        /// <param name="input">Specifies the input object</param>
        /// <returns>Returns a compatible object.</returns>
        private object GetBuildableObject(object input)
        {
            DataRowView view = input as DataRowView;
            // A DataRowView is unwrapped to its DataRow, and both become a FieldsCollection.
            // Anything else goes through unchanged.
            if (view != null) {
                return ExtractFields(view.Row);
            }

            DataRow row = input as DataRow;
            if (row != null) {
                return ExtractFields(row);
            }

            // Leave this untouched...
            return input;
        }

        /// <summary>
        /// Extract entity fields from DataRow object.
        /// </summary>
        /// <param name="row">Specifies DataRow object.</param>
        /// <returns>Returns FieldsCollection containing extracted entity fields.</returns>
        private FieldsCollection ExtractFields(DataRow row)
        {
            FieldsCollection fields = new FieldsCollection(row);

            Lantedor.Correlation.Datum datum = fields.GetValueOrDefault<Lantedor.Correlation.Datum>("Datum");
            // The Id-to-Guid remapping below runs only when the row carries a "Datum" value. Other
            // rows keep just their columns.
            if (datum != null) {
                foreach (KeyValuePair<string, string> param in datum.AdditionalParameters) {
                    // Row columns win over additional parameters that have the same key.
                    if (!fields.Contains(param.Key)) {
                        fields.Add(param.Key, param.Value);
                    }
                }

                // AccessPointGroupId and ZoneId are exclusive here: ZoneId is read only when
                // AccessPointGroupId is absent, and both feed "AccessPointGroupGuid". A value that
                // does not parse as a Guid adds nothing.
                if (fields.Contains("AccessPointGroupId")) {
                    // The AccessPointGroupId field is Guid format.  The mapper has trouble detecting the parent entity.
                    Lantedor.Platform.Interfaces.Correlation.IFieldValue apgId = fields.GetValueOrDefault<Lantedor.Platform.Interfaces.Correlation.IFieldValue>("AccessPointGroupId");
                    if (apgId != null && Guid.TryParse(apgId.Value.ToString(), out Guid newApgGuid)) {
                        fields.Add("AccessPointGroupGuid", newApgGuid);
                    }
                }
                else if (fields.Contains("ZoneId")) {
                    // Another of our Zones that showed up with the wrong field name -- bleh!
                    string zoneId = fields.GetValueOrDefault<string>("ZoneId");
                    if (zoneId != null && Guid.TryParse(zoneId, out Guid newApgGuid)) {
                        fields.Add("AccessPointGroupGuid", newApgGuid);
                    }
                }

                if (fields.Contains("InstanceId")) {
                    // The InstanceId field is int format, but the mapper is expecting AlarmInstanceID.
                    string instId = fields.GetValueOrDefault<string>("InstanceId");
                    // A value of "42" adds AlarmInstanceID 42 as an int; a non-numeric value adds
                    // nothing.
                    if (instId != null && Int32.TryParse(instId, out int newInstGuid)) {
                        fields.Add("AlarmInstanceID", newInstGuid);
                    }
                }

                if (fields.Contains("AlarmId")) {
                    // The AlarmId field is Guid format.  The mapper has trouble detecting the parent entity.
                    Lantedor.Platform.Interfaces.Correlation.IFieldValue almId = fields.GetValueOrDefault<Lantedor.Platform.Interfaces.Correlation.IFieldValue>("AlarmId");
                    if (almId != null && Guid.TryParse(almId.Value.ToString(), out Guid newApgGuid)) {
                        fields.Add("AlarmGuid", newApgGuid);
                    }
                }

                if (fields.Contains("SourceEntityId")) {
                    // The SourceEntityId field is Guid format.  The mapper has trouble detecting the parent entity.
                    Lantedor.Platform.Interfaces.Correlation.IFieldValue almId = fields.GetValueOrDefault<Lantedor.Platform.Interfaces.Correlation.IFieldValue>("SourceEntityId");
                    if (almId != null && Guid.TryParse(almId.Value.ToString(), out Guid newApgGuid)) {
                        fields.Add("AlarmSourceGuid", newApgGuid);
                    }
                }

                if (fields.Contains("CameraId")) {
                    // The CameraId field is Guid format.  The mapper has trouble detecting the parent entity.
                    Lantedor.Platform.Interfaces.Correlation.IFieldValue cameraId = fields.GetValueOrDefault<Lantedor.Platform.Interfaces.Correlation.IFieldValue>("CameraId");
                    if (cameraId != null && Guid.TryParse(cameraId.Value.ToString(), out Guid newCameraGuid)) {
                        fields.Add("CameraGuid", newCameraGuid);
                    }
                }

                if (fields.Contains("CardholderId")) {
                    Lantedor.Platform.Interfaces.Correlation.IFieldValue chId = fields.GetValueOrDefault<Lantedor.Platform.Interfaces.Correlation.IFieldValue>("CardholderId");
                    if (chId != null && Guid.TryParse(chId.Value.ToString(), out Guid newChGuid)) {
                        fields.Add("CardholderGuid", newChGuid);
                    }
                }
            }

            return fields;
        }

        /// <summary>
        /// The workspace initialized handler
        /// </summary>
        /// <param name="sender">The event sender</param>
        /// <param name="e">The event argument</param>
        private void OnWorkspaceInitialized(object sender, Lantedor.Workspace.InitializedEventArgs e)
        {
            // These are added straight to m_extensions, bypassing Register, and the sorted view
            // still places them by Priority.
            foreach (Lantedor.Synergis.Common.Interfaces.Contents.IContentBuilderExtension extension in Workspace.Components[Components.ContentBuilder]) {
                m_extensions.Add(extension);
            }
        }

        /// <summary>
        /// Deallocate all resources
        /// </summary>
        public void Dispose()
        {
            // This only detaches the Initialized handler; registered extensions stay in the list.
            Workspace.Initialized -= OnWorkspaceInitialized;
        }
        #endregion
        #endregion
    }
}
