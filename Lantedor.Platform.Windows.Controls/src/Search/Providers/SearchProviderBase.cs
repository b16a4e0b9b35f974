// Module references

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using Lantedor.Drawing;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Platform.Common.Core.CustomFields;
using Lantedor.Platform.Windows.Controls.Filters;
using Lantedor.Platform.Windows.Controls.Search.Filters;
using Lantedor.Sentinel.Common.Config.Define;
using Lantedor.Sentinel.Common.DataSet.EntityQuery;
using Lantedor.Sentinel.Common.Interfaces.CustomFields;
using Lantedor.Sentinel.Common.Interfaces.ReportQuery;
using Lantedor.Sentinel.DSProxy.Helpers;
using Lantedor.Sentinel.DSProxy;
using Lantedor.Synergis.Common.Config;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs;
using Lantedor.Synergis.Common.Interfaces.Reporting;
using Lantedor.Synergis.Common.Interfaces.Services;
using Lantedor.Synergis.Windows.Data.Converters;
using Lantedor.Synergis.Windows.Data.Fields;
using Lantedor.Synergis.Windows.Data.Search;
using Lantedor.Synergis.Common.Interfaces;
using Lantedor.Synergis.Common.Interfaces.Query;
using Lantedor.Sentinel.Windows.Data.DataRanges;

namespace Lantedor.Platform.Windows.Controls.Search.Providers
{
    /// <summary>
    /// Base class for all search providers
    /// </summary>
    public abstract partial class SearchProviderBase : IEntitySearchProvider, IDisposable
    {
        #region field indexes

        /// <summary>
        /// Entity Guid
        /// </summary>
        protected const string FieldGuid = "Guid";

        /// <summary>
        /// Entity Name
        /// </summary>
        protected const string FieldName = "Name";

        /// <summary>
        /// Entity description
        /// </summary>
        protected const string FieldDescription = "Description";

        /// <summary>
        /// Creation time
        /// </summary>
        protected const string FieldCreationTime = "CreationTime";

        /// <summary>
        /// Role (for specific entities)
        /// </summary>
        protected const string FieldRole = "Role";

        #endregion

        #region field map

        private readonly Dictionary<string, IField> m_fieldsNamesToFields = new Dictionary<string, IField>();

        private readonly ResourceDictionary m_resourceDictionary = new ResourceDictionary();

        // store the results in a table
        private readonly DataTable m_resultsTable = new DataTable();

        #endregion

        #region Fields

        /// <summary>
        /// Fields collection
        /// </summary>
        private IFieldCollection m_fields;

        private bool m_searchActivated;
        private int m_searchCount;
        private int m_searchUniqueId;
        private bool m_subscribedProxy;
        private EntityPageQuery m_query;
        private IDictionary<string, List<ISearchCriteria>> m_dicSearchFields = new Dictionary<string, List<ISearchCriteria>>();

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="SearchProviderBase"/> class.
        /// </summary>
        protected SearchProviderBase()
        {
            // The constructor calls the abstract BuildQuery, so a derived override runs before the
            // derived constructor body. It must not depend on fields that the derived constructor
            // sets.
            m_query = BuildQuery();
        }

        #endregion

        #region events

        /// <summary>
        /// Event raised when the search is completed.
        /// </summary>
        public event EventHandler<EntityQueryCompletedEventArgs> SearchCompleted;

        #endregion

        #region Properties

        /// <summary>
        /// Check if the SearchCompleted event already has subscribers.
        /// </summary>
        public bool AlreadySubscribeToSearchCompleted
        {
            get
            {
                return this.SearchCompleted != null;
            }
        }

        /// <summary>
        /// Application type to be used as filter for application query.
        /// </summary>
        public IList<ApplicationType> AvailableApplicationTypes { get; set; }

        /// <summary>
        /// External system master owner type to be used as filter for entity query.
        /// </summary>
        public IList<ExternalSystemType> EntityOwnerTypes { get; set; }

        /// <summary>
        /// Fields collection
        /// </summary>
        public IFieldCollection Fields
        {
            get
            {
                // An empty collection also triggers a rebuild, so fields cleared elsewhere are
                // redefined on the next read.
                if (this.m_fields == null || this.m_fields.Count == 0)
                {
                    this.DefineFields();
                }

                return this.m_fields;
            }
        }

        /// <summary>
        /// Page number
        /// </summary>
        public int Page { get; set; }

        /// <summary>
        /// Page Size
        /// </summary>
        public int PageSize { get; set; }

        /// <summary>
        /// Datasource proxy to use for communication with server.
        /// </summary>
        public IDatastoreProxy Proxy { get; private set; }

        /// <summary>
        /// Search query
        /// </summary>
        public IQuery Query
        {
            get
            {
                return this.m_query;
            }
        }

        /// <summary>
        /// List of guid returned by the last search
        /// </summary>
        public List<Guid> Results { get; private set; }

        /// <summary>
        /// Collection of results
        /// </summary>
        public ICollectionView ResultsView
        {
            get
            {
                // Each call wraps the live table in a new view. Views share data but not sort or
                // filter state.
                return new ListCollectionView(this.m_resultsTable.DefaultView);
            }
        }

        /// <summary>
        /// Search filter object used to customize a default search
        /// </summary>
        public virtual ISearchFilter SearchFilter
        {
            get
            {
                var searchFilterFactory = new DefaultSearchFilter();
                searchFilterFactory.Initialize(this.Workspace);
                return searchFilterFactory;
            }
        }

        /// <summary>
        /// Search Mode for strings
        /// </summary>
        public StringSearchMode SearchMode { get; set; }

        /// <summary>
        /// Workspace
        /// </summary>
        public IWorkspace Workspace { get; private set; }

        /// <summary>
        /// Gets or sets the entity types.
        /// </summary>
        /// <value>The entity types.</value>
        public IEntityTypeCollectionData EntityTypes { get; set; } = new EntityTypeCollectionData();
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the search field.
        /// </summary>
        /// <value>The search field.</value>
        protected IDictionary<string, List<ISearchCriteria>> SearchFields
        {
            get
            {
                return m_dicSearchFields;
            }
        }

        /// <summary>
        /// Which column is holding our id
        /// </summary>
        public virtual string IdColumnName
        {
            get
            {
                return FieldGuid;
            }
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Releases the subscription to the proxy events.
        /// </summary>
        public void Dispose()
        {
            // Disposing only detaches from the proxy. An outstanding search keeps
            // m_searchActivated set.
            UnsubscribeProxy();
        }

        #endregion

        #region IEntitySearchProvider Members

        /// <summary>
        /// Adds a search criteria to the search fields
        /// </summary>
        /// <param name="searchCriteria">The search criteria</param>
        public void AddSearchFields(ISearchCriteria searchCriteria)
        {
            // Criteria are grouped by field name. Most filters in FillQuery read only the first
            // entry, while CustomFields reads them all.
            if (!m_dicSearchFields.ContainsKey(searchCriteria.FieldName))
            {
                m_dicSearchFields.Add(searchCriteria.FieldName, new List<ISearchCriteria>());
            }

            m_dicSearchFields[searchCriteria.FieldName].Add(searchCriteria);
        }

        /// <summary>
        /// Adds a list of search criteria to the search fields
        /// </summary>
        /// <param name="searchFields">The search criteria</param>
        public void AddSearchFields(List<ISearchCriteria> searchFields)
        {
            foreach (ISearchCriteria searchCriteria in searchFields)
            {
                AddSearchFields(searchCriteria);
            }
        }

        /// <summary>
        /// Clears all the search fields
        /// </summary>
        public void ClearSearchFields()
        {
            // SearchFields can be null when m_dicSearchFields is null, and only this method
            // restores it.
            if (m_dicSearchFields == null)
            {
                m_dicSearchFields = new Dictionary<string, List<ISearchCriteria>>();
            }
            else
            {
                m_dicSearchFields.Clear();
            }
        }

        /// <summary>
        /// Clear all the values of the search filters
        /// </summary>
        /// <param name="filters"></param>
        public virtual void ClearSearchFilterValues(List<FilterBase> filters)
        {
            foreach (FilterBase filter in filters)
            {
                SearchFilters.ClearFilterValue(filter);
            }
        }

        /// <summary>
        /// Creates a field
        /// </summary>
        /// <param name="fieldName">Name of the field</param>
        /// <returns>Field</returns>
        public virtual IField CreateField(string fieldName)
        {
            return BuildField(Workspace, fieldName);
        }

        /// <summary>
        /// Fills the query with empty parameters. Each provider is responsible to modify the query to set specific parameters of the search.
        /// </summary>
        public virtual void FillQuery()
        {
            // We don't want to include masters for roles and the resources associated. We expect those results to be a merge of masters and drivers
            m_query.ExternalSystemMasterOnly = false;

            if (this.SearchFields.ContainsKey("EntityName"))
            {
                var searchFilter = this.SearchFields["EntityName"].FirstOrDefault();
                // The first criterion under "EntityName" must hold a StringCriteria. Any other
                // type throws here.
                StringCriteria filter = (StringCriteria)searchFilter.Value;
                // An empty name after trimming leaves the query name untouched. The stored value
                // is the untrimmed one, and filter.Value must not be null.
                if (!string.IsNullOrEmpty(filter.Value.Trim()))
                {
                    m_query.NameSearchMode = filter.SearchMode;
                    m_query.Name = filter.Value;
                }
            }

            if (this.SearchFields.ContainsKey(FieldDescription))
            {
                var searchFilter = this.SearchFields[FieldDescription].FirstOrDefault();
                StringCriteria filter = (StringCriteria)searchFilter.Value;
                if (!string.IsNullOrEmpty(filter.Value.Trim()))
                {
                    m_query.DescriptionSearchMode = filter.SearchMode;
                    m_query.Description = filter.Value;
                }
            }

            // An "EntityType" criterion replaces the provider's EntityTypes for the query. The
            // role and state rules below still read this.EntityTypes.
            var entityTypes = this.GetCriteria<IEntityTypeCollectionData>("EntityType") ?? this.EntityTypes;

            // First, populate the entity types because they can be filtered at the parser level
            m_query.EntityTypes.Clear();
            foreach (EntityType type in entityTypes)
            {
                m_query.EntityTypes.Add(type, entityTypes[type]?.ToArray());
            }

            m_query.CustomTypes.AddRange(entityTypes.CustomTypes);

            if (this.SearchFields.ContainsKey(FieldCreationTime))
            {
                var dtcCriteria = this.SearchFields[FieldCreationTime].FirstOrDefault()?.Value as DateTimeCriteria;
                if (dtcCriteria != null)
                {
                    m_query.UseOriginalCreationTime = true;
                    // FlattenTime goes through the proxy, so Initialize must have run before a
                    // creation time filter is used.
                    m_query.CreationTime = FlattenTime(dtcCriteria);
                }
            }

            if (this.SearchFields.ContainsKey("PartitionName"))
            {
                var searchFilter = this.SearchFields["PartitionName"].FirstOrDefault();
                // The partition criterion must be an EntityCriteria. The included list is copied,
                // while the excluded list is assigned as is.
                EntityCriteria filter = (EntityCriteria)searchFilter.Value;
                m_query.Partition = new List<Guid>(filter.IncludedEntities);
                m_query.ExcludedPartitions = filter.ExcludedEntities;
                m_query.ExpandPartitions = true;
            }

            if (this.SearchFields.ContainsKey("RoleName"))
            {
                var role = this.SearchFields["RoleName"].FirstOrDefault()?.Value as EntityCriteria;

                // Zero or several roles apply no role restriction at all.
                if (role != null && role.IncludedEntities.Count == 1)
                {
                    m_query.ExternalSystem = role.IncludedEntities[0];
                    m_query.ExternalSystemMasterOnly = true;
                }
            }

            // Each configured role type adds its external system type as a Role subtype, on top of
            // any subtypes already present.
            if (m_query.EntityTypes.Contains(EntityType.Role) && this.EntityTypes.RoleTypes != null)
            {
                foreach (var roleType in this.EntityTypes.RoleTypes)
                {
                    m_query.EntityTypes.Add(EntityType.Role, new[] { (byte)roleType.GetExternalSystemType() });
                }
            }

            // ExternalSystemMasterOnly does not account for external systems that are multiple roles at the same time or searching for roles.
            // So in theses cases filter the query on which they own entities
            if (this.EntityOwnerTypes != null)
            {
                m_query.EntityExternalSystemTypes.Clear();
                m_query.EntityExternalSystemTypes.AddRange(this.EntityOwnerTypes);
            }

            if (this.SearchFields.ContainsKey("CustomFields"))
            {
                foreach (var searchFilter in this.SearchFields["CustomFields"])
                {
                    CustomFieldCriteria filters = searchFilter.Value as CustomFieldCriteria;
                    if (filters != null)
                    {
                        m_query.CustomFields.AddRange(filters.FilterValues);
                    }
                }
            }

            // Disabled roles are hidden only when role types are set and neither federation role
            // is among the entity types.
            if (this.EntityTypes.RoleTypes != null
                && this.EntityTypes.RoleTypes.Count > 0
                && !this.EntityTypes.Contains(EntityType.Role, RoleGuids.SecurityCenterFederation)
                && !this.EntityTypes.Contains(EntityType.Role, RoleGuids.OmnicastFederation))
            {
                // Hide disabled roles when the query is about roles
                m_query.State.StateMustBeOff(States.Disabled);
            }

            // Return camera and access points if Device type was specified
            if (m_query.EntityTypes.ContainsAll(EntityType.Device))
            {
                m_query.EntityTypes.Remove(EntityType.Device);
                m_query.EntityTypes.Add(EntityType.Device, new byte[] { (byte)DeviceType.Camera });
            }           
        }

        /// <summary>
        /// Flattens the time.
        /// </summary>
        /// <param name="criteria">The criteria.</param>
        /// <returns>Flatten the time </returns>
        public virtual DataRange<DateTime> FlattenTime(DateTimeCriteria criteria)
        {
            return DateTimeCriteria.FlattenTime(this.Proxy, criteria);
        }

        /// <summary>
        /// Returns a field that matches the name specified.
        /// </summary>
        /// <param name="fieldName">Name of the field</param>
        /// <returns>Field</returns>
        public virtual IField GetField(string fieldName)
        {
            IField field = null;

            // m_fields is used directly, so this throws if Fields or ClearFields has not created
            // the collection yet.
            if (this.m_fields.Contains(fieldName))
            {
                field = this.m_fields[fieldName];
            }

            return field;
        }

        /// <summary>
        /// Initializes this provider instance with the specified workspace.
        /// </summary>
        /// <param name="workspace">Workspace instance</param>
        public virtual void Initialize(IWorkspace workspace)
        {
            // The provider needs a workspace; Proxy and the workspace-bound converters come from
            // it.
            if (workspace == null)
            {
                throw new ArgumentNullException();
            }

            Workspace = workspace;
            Proxy = workspace.Proxy;

            // This will initialize the converters available
            InitializeResources();
        }

        /// <summary>
        /// Initializes the search query before the instanciation of the choosen entity browser control
        /// </summary>
        /// <param name="entityTypes">List of entitytype which will be shown by the selected entity browser provider</param>
        /// <param name="provider">Instance of the selected entity browser provider that will be shown</param>
        public virtual void InitializeProvider(List<EntityType> entityTypes, EntityBrowserProvider provider)
        {
            // Do nothing
        }

        /// <summary>
        /// Inserts a field into the fields collection
        /// </summary>
        /// <param name="fieldName">Name of the field</param>
        /// <param name="isVisible">Boolean indicating if the field is visible or not</param>
        /// <remarks>Field will be inserted at the end of the fields collection</remarks>
        public virtual void InsertField(string fieldName, bool? isVisible)
        {
            this.InsertField(fieldName, isVisible, null);
        }

        /// <summary>
        /// Inserts a field into the fields collection
        /// </summary>
        /// <param name="fieldName">Name of the field</param>
        /// <param name="isVisible">Boolean indicating if the field is visible or not</param>
        /// <param name="isImage">Boolean indicating if the field is an image or not</param>
        /// <remarks>Field will be inserted at the end of the fields collection</remarks>
        public virtual void InsertField(string fieldName, bool? isVisible, bool? isImage)
        {
            IField field = this.GetField(fieldName);

            if (field == null)
            {
                field = this.CreateField(fieldName);
            }

            if (field != null)
            {
                // Visibility is only changed on displayable fields.
                if (isVisible.HasValue && field.IsDisplayable)
                {
                    field.IsVisible = isVisible.Value;
                }

                if (isImage.HasValue && field is Field)
                {
                    ((Field)field).IsImage = isImage.Value;
                }

                this.InsertField(field);
            }

            // The picture template is applied even when the field already existed. It throws if
            // the field is null or not a Field while the resource exists.
            if (fieldName == "CardholderPicture")
            {
                if (m_resourceDictionary.Contains("CardholderPictureConverter"))
                {
                    (field as Field).DataTemplate = m_resourceDictionary["CardholderPictureConverter"] as DataTemplate;
                }
            }
        }

        /// <summary>
        /// Inserts a field into the fields collection
        /// </summary>
        /// <param name="fieldName">Name of the field</param>
        /// <remarks>Field will be inserted at the end of the fields collection</remarks>
        public virtual void InsertField(string fieldName)
        {
            // A field not yet present is added hidden. An existing one keeps its visibility and
            // image flags.
            if (!this.m_fields.Contains(fieldName))
            {
                this.InsertField(fieldName, false);
            }
            else
            {
                this.InsertField(fieldName, null, null);
            }
        }

        /// <summary>
        /// Sends a query based on the query added
        /// </summary>
        public void LaunchQuery()
        {
            // A second launch while a query is outstanding is dropped, not queued.
            if (!m_searchActivated)
            {
                this.InitializeResultsTable();
                this.InitializeQueryParameters(this.m_query);
                this.BeginEntityQuery(this.m_query);
            }
        }

        /// <summary>
        /// Masks a type of entity to not be in the results
        /// </summary>
        /// <param name="type">Entity type</param>
        /// <param name="subTypes">Entity sub-types</param>
        public virtual void MaskEntityType(EntityType type, IList<byte> subTypes)
        {
            EntityTypes.Add(type, subTypes != null ? subTypes.ToArray() : null);
        }

        /// <summary>
        /// Prefetch entities to optimize querying speed
        /// </summary>
        /// <param name="entities">List of entities to prefetch</param>
        public virtual void PrefetchEntities(List<Guid> entities)
        {
            PrefetchForEntityType(entities);
            PrefetchForExtraFlags(entities);
            PrefetchForParentName(entities);
        }

        /// <summary>
        /// Resets the query to its default value
        /// </summary>
        public virtual void ResetQuery()
        {
            m_query = BuildQuery();
            // Only a reset query is strict. The one built in the constructor keeps the default.
            m_query.StrictResults = true;
        }

        /// <summary>
        /// Gets the results of the search.
        /// </summary>
        /// <returns>The results of the search</returns>
        public ICollectionView GetResultsViewTrimmedToPageSize()
        {
            var indexToRemove = new List<int>();
            // Rows from index PageSize up to the end are collected from the highest down. Removing
            // them in that order keeps lower indexes valid. With 25 rows and PageSize 20, rows 24
            // to 20 are removed.
            for (int i = m_resultsTable.Rows.Count - 1; i >= this.PageSize; i--)
            {
                indexToRemove.Add(i);
            }

            // This is the same table instance, not a copy. Trimming permanently drops the extra
            // rows from m_resultsTable and from any earlier ResultsView.
            var data = m_resultsTable;
            foreach (var item in indexToRemove)
            {
                data.Rows.RemoveAt(item);
            }
            return new ListCollectionView(data.DefaultView);
        }

        /// <summary>
        /// Adds all custom fields from the specified entity type to the fields collection
        /// </summary>
        /// <param name="entityType">Type of the entity.</param>
        protected void AddCorrespondingCustomFields(EntityType entityType)
        {
            List<EntityTypeData> entityTypes = new List<EntityTypeData>();
            entityTypes.Add(new EntityTypeData(entityType));
            AddCorrespondingCustomFields(entityTypes);
        }

        /// <summary>
        /// Adds all custom fields from the specified entity type to the fields collection
        /// </summary>
        /// <param name="entityTypes">The entity types.</param>
        protected void AddCorrespondingCustomFields(IList<EntityTypeData> entityTypes)
        {
            // Proxy must be set, so these field helpers require Initialize first.
            Guid currentUserGuid = Proxy.CurrentUserGuid;
            foreach (EntityTypeData entityType in entityTypes)
            {
                IList<ICustomField> customFields = CustomFieldHelper.GetRelatedCustomFields(Proxy, entityType, true, currentUserGuid);
                foreach (ICustomField customField in customFields)
                {
                    // Only custom fields flagged for reports become columns, and they start
                    // hidden.
                    if (customField.ShowInReports)
                    {
                        string columnName = CustomFieldHelper.GetCustomFieldUniqueColumnName(customField, entityType);
                        IField field = SearchResultsHelper.BuildCustomFieldField(this.Workspace, customField, columnName);
                        field.IsVisible = false;
                        InsertField(field);
                    }
                }
            }
        }

        /// <summary>
        /// Adds the creation time field
        /// </summary>
        protected void AddCreationTimeField()
        {
            var field = new Field(FieldCreationTime, typeof(string), true, 235);

            if (m_resourceDictionary.Contains("DateSearchField"))
            {
                field.DataTemplate = m_resourceDictionary["DateSearchField"] as DataTemplate;
            }

            AddField(field);
        }

        /// <summary>
        /// Adds the description field.
        /// </summary>
        protected void AddDescriptionField()
        {
            AddField(new Field(FieldDescription, typeof(string), true, 236));
        }

        /// <summary>
        /// Adds a field to the fields collection.
        /// </summary>
        /// <param name="field">The field.</param>
        protected void AddField(Field field)
        {
            // The index is m_fields.Count, so the collection must already exist.
            this.AddField(field, m_fields.Count);
        }

        /// <summary>
        /// Adds a field to the fields collection.
        /// </summary>
        /// <param name="field">The field.</param>
        /// <param name="index">The index.</param>
        protected void AddField(Field field, int index)
        {
            // The name map, not the collection, decides duplicates. ClearFields clears the map
            // together with the collection.
            if (field != null && !m_fieldsNamesToFields.ContainsKey(field.Name))
            {
                this.m_fields.Insert(index, field);
                m_fieldsNamesToFields.Add(field.Name, field);
            }
        }

        /// <summary>
        /// Adds the name field
        /// </summary>
        protected virtual void AddNameField()
        {
            var field = new Field(FieldName, typeof(string), true, 239);

            if (m_resourceDictionary.Contains("NameSearchField"))
            {
                field.DataTemplate = m_resourceDictionary["NameSearchField"] as DataTemplate;
            }

            AddField(field);
        }

        /// <summary>
        /// Adds the role field.
        /// </summary>
        protected void AddRoleField()
        {
            AddField(new Field(FieldRole, typeof(string), true, 1451));
        }

        /// <summary>
        /// Applies the security.
        /// </summary>
        /// <param name="fieldName">Name of the field.</param>
        /// <param name="value">The value.</param>
        /// <param name="accessiblePartitions">The accessible partitions.</param>
        /// <returns>value returned only if in accessible partitions</returns>
        protected Guid ApplySecurity(string fieldName, Guid value, IEnumerable<Guid> accessiblePartitions)
        {
            IField field = GetField(fieldName);

            // Security is only checked for fields that declare one. If the user cannot be found in
            // the cache, the value is returned unchanged.
            if (field != null && field.Security != FieldSecurity.None)
            {
                IBOUser user = Proxy.EntityManager.GetEntity<IBOUser>(this.Workspace.Proxy.CurrentUserGuid);

                if (user != null)
                {
                    var bases = PartitionHelper.FilterAccessibleEntities(
                        Proxy,
                        user, // gets the user owner's partition, if the user is part of a role
                        new List<Guid>() { value }, // Entities to filter
                        accessiblePartitions // Partitions the user has access to.
                        );

                    // A guid outside the accessible partitions is returned as Guid.Empty instead
                    // of failing.
                    if (!bases.Contains(value))
                    {
                        // destroy value because it wasn't in the correct partition
                        value = Guid.Empty;
                    }
                }
            }

            return value;
        }

        /// <summary>
        /// Starts an entity query on the server.
        /// </summary>
        /// <param name="query">Query to send to the server.</param>
        protected virtual void BeginEntityQuery(EntityPageQuery query)
        {
            this.ExtraTreatmentforApplicationQuery(query);
            // The flag is set before the query starts, so a completion that is raised
            // synchronously still sees an active search.
            m_searchActivated = true;
            m_searchCount = 0;

            // Subscription must come before BeginEntityQuery so an early completion is not missed.
            // The returned id is stored only after the call returns.
            SubscribeProxy();
            m_searchUniqueId = Proxy.EntityManager.BeginEntityQuery(query);
        }

        /// <summary>
        /// Builds a field
        /// </summary>
        /// <param name="workspace">Workspace instance</param>
        /// <param name="fieldName">Name of the field</param>
        /// <returns>Field</returns>
        protected IField BuildField(IWorkspace workspace, string fieldName)
        {
            Field field = null;

            switch (fieldName)
            {
                case "CardholderGuid":
                    field = new Field("CardholderGuid", typeof(Guid), false);
                    field.Security = FieldSecurity.Read;
                    break;

                case "CardholderPicture":
                    field = new Field("CardholderPicture", typeof(Guid), true, 1888, "CardholderPictureDataTemplate");

                    var converter = new CardholderRowToImageConverter();
                    converter.Initialize(this.Workspace);

                    field.DisplayValueConverter = field.PrintValueConverter = converter;
                    field.IsImage = true;
                    field.PrintedType = typeof(byte[]);
                    break;
                default:
                    break;
            }

            return field;
        }

        /// <summary>
        /// Clears the fields collection
        /// </summary>
        protected void ClearFields()
        {
            m_fieldsNamesToFields.Clear();
            if (this.m_fields == null)
            {
                this.m_fields = new FieldCollection();
            }
            else
            {
                this.m_fields.Clear();
            }
        }

        /// <summary>
        /// Check if the fields collection contains a specified field
        /// </summary>
        /// <param name="field">Field name</param>
        /// <returns>True if the fields collection contains the specified field, otherwise false</returns>
        protected bool ContainsField(string field)
        {
            return this.m_fields != null && this.m_fields.Contains(field);
        }

        /// <summary>
        /// Inserts the fields into the fields collection
        /// </summary>
        /// <remarks>
        /// This method is used to define which are the fields to display
        /// </remarks>
        protected virtual void DefineFields()
        {
            this.ClearFields();
            this.InsertBaseFields();
            this.InsertCustomFields();
        }

        /// <summary>
        /// Gets the criteria.
        /// </summary>
        /// <typeparam name="T">The type of the criteria.</typeparam>
        /// <param name="filterName">Name of the filter.</param>
        /// <returns>Returns the filter criteria stored for the given filter</returns>
        protected T GetCriteria<T>(string filterName) where T : class
        {
            List<ISearchCriteria> criteria;

            // ContainsKey is redundant next to TryGetValue but harmless. A missing filter or a
            // mismatched type gives null.
            if (this.SearchFields != null && this.SearchFields.ContainsKey(filterName) && this.SearchFields.TryGetValue(filterName, out criteria))
            {
                return criteria.FirstOrDefault()?.Value as T;
            }

            return null;
        }

        /// <summary>
        /// Method to return the custom field value wrapper.
        /// </summary>
        /// <param name="customField">The custom field.</param>
        /// <param name="entityGuid">Wrapped entity of the custom field value.</param>
        /// <returns></returns>
        protected virtual CustomFieldValueWrapper GetCustomFieldValueWrapper(ICustomField customField, Guid entityGuid)
        {
            // For an access point the value is read from its parent APG, and the wrapper carries
            // that parent guid rather than the row guid.
            IBOAccessPoint ap = Proxy.EntityManager.GetEntity<IBOAccessPoint>(entityGuid);

            if (ap != null)
            {
                entityGuid = ap.GetParentAPG();
            }

            object customFieldValue = CustomFieldHelper.GetCustomFieldValue(Proxy, customField, entityGuid, true, false);

            // Size picture to custom field specifications because they probably weren't scaled down already
            if (customField.ValueType == CustomFieldType.Picture && customFieldValue != null)
            {
                // Pictures are scaled to fit within 60x60 while keeping the aspect ratio. For
                // example, 120x60 becomes 60x30.
                customFieldValue = DrawUtil.SizeImageWithConstantAspectRatio((Image)customFieldValue, new System.Drawing.Size(60, 60));
            }

            return new CustomFieldValueWrapper(entityGuid, customField.Guid, customFieldValue);
        }

        /// <summary>
        /// Inits the search query parameters.
        /// </summary>
        /// <param name="query">Query object to initialize</param>
        /// <remarks>
        /// This method is called from LaunchQuery.
        /// </remarks>
        protected virtual void InitializeQueryParameters(EntityPageQuery query)
        {
            // Set the page number
            query.Page = Page;
            // PageSize also drives GetResultsViewTrimmedToPageSize. A zero or negative value there
            // removes every row.
            query.PageSize = PageSize;

            // Don't want to see merged entities
            query.State.StateMustBeOff(States.ReplacedSomewhere);

            // Get the entity's status from SDM
            query.ValidFlag |= ValidFlags.Status;
        }

        /// <summary>
        /// Inserts default fields
        /// </summary>
        protected void InsertBaseFields()
        {
            this.AddNameField();

            // If any entity type is not Role the Role column is added. An empty type set skips it.
            if (EntityTypes.Any(entityType => entityType != EntityType.Role))
            {
                // Role field is not shown when searching only roles
                this.AddRoleField();
            }

            this.AddDescriptionField();
            this.AddCreationTimeField();
        }

        /// <summary>
        /// Inserts a new column into the data table.
        /// </summary>
        /// <param name="dt">the data table.</param>
        /// <param name="fieldName">The name of the column</param>
        /// <param name="type">The type of the column</param>
        /// <returns>Expected Type</returns>
        protected virtual DataColumn InsertColumn(DataTable dt, string fieldName, Type type)
        {
            return SearchResultsHelper.InsertColumn(dt, fieldName, type);
        }

        /// <summary>
        /// Inserts a new custom field column into the data table.
        /// </summary>
        /// <param name="dt">The data table.</param>
        /// <param name="customField">The custom field.</param>
        /// <param name="entityType">Type of the entity.</param>
        /// <returns>Inserted datacolumn</returns>
        protected DataColumn InsertCustomFieldColumn(DataTable dt, ICustomField customField, EntityType entityType)
        {
            string columnName = CustomFieldHelper.GetCustomFieldUniqueColumnName(customField, entityType);
            return InsertColumn(dt, columnName, typeof(CustomFieldValueWrapper));
        }

        /// <summary>
        /// Inserts the custom fields into the fields collection
        /// </summary>
        protected void InsertCustomFields()
        {
            // Access points with custom types expand into one entry per custom type. All other
            // types produce a single plain entry.
            var entityTypes = EntityTypes.SelectMany(e => e == EntityType.AccessControlPoint && EntityTypes.CustomTypes.Any() ? EntityTypes.CustomTypes.Select(t => new EntityTypeData(e, t)) : new[] { new EntityTypeData(e) }).ToList();
            this.AddCorrespondingCustomFields(entityTypes);
        }

        /// <summary>
        /// Inserts a new field into the fields collection
        /// </summary>
        /// <remarks>Field will be inserted at the end of the fields collection</remarks>
        /// <param name="field">The field.</param>
        protected void InsertField(IField field)
        {
            // Same rule as AddField: a name already recorded in the map is skipped silently.
            if (field != null && !m_fieldsNamesToFields.ContainsKey(field.Name))
            {
                int index = this.m_fields.Count;
                this.m_fields.Insert(index, field);
                m_fieldsNamesToFields.Add(field.Name, field);
            }            
        }

        /// <summary>
        /// Merge the column with another (after query has sent back values)
        /// </summary>
        /// <param name="dataTable">The Datatable</param>
        /// <param name="dataColumn">The DataColumn</param>
        /// <returns>whether the merge has already taken place</returns>
        protected virtual bool MergeAssociatedColumns(DataTable dataTable, DataColumn dataColumn)
        {
            var merged = MergeCustomFieldsColumns(dataTable, dataColumn);

            return merged;
        }

        /// <summary>
        /// Merge the custom fields columns.
        /// </summary>
        /// <param name="dataTable">The data table.</param>
        /// <param name="dcColumn">The DataColumn.</param>
        /// <returns>whether the merge has already taken place</returns>
        protected virtual bool MergeCustomFieldsColumns(DataTable dataTable, DataColumn dcColumn)
        {
            if (dataTable == null)
            {
                throw new ArgumentNullException("dataTable");
            }
            if (!dataTable.Columns.Contains(dcColumn.ColumnName))
            {
                throw new Exception("The column is not part of the data table");
            }

            // Custom field columns are built only once, when the Guid column is visited. The
            // return value is true for that column only.
            if (dcColumn.ColumnName == FieldGuid)
            {
                foreach (var type in EntityTypes)
                {
                    IList<ICustomField> cfList = CustomFieldHelper.GetRelatedCustomFields(Proxy, type, true, Proxy.CurrentUserGuid);

                    foreach (ICustomField customField in cfList)
                    {
                        if (customField.ShowInReports)
                        {
                            DataColumn dc = InsertCustomFieldColumn(dataTable, customField, type);
                            // A batch query is run per custom field to load entities of this exact
                            // type. GetCustomFieldValueWrapper then reads their values from the
                            // proxy cache.
                            var entityQuery = new EntityGuidQuery();
                            foreach (DataRow row in dataTable.Rows)
                            {
                                object guidObj = row[dcColumn.Ordinal];
                                if (guidObj is Guid)
                                {
                                    // obtain the type from the proxy!
                                    IBOEntity entity = Proxy.EntityManager.GetEntity<IBOEntity>((Guid)guidObj);

                                    // When dealing with alarms, the type of entity is different that the one used for the alarm type. 
                                    // We still need to use the alarm type otherwise we might as well not receive custom fields for the extension and return nothing.
                                    if (entity != null && entity.Type == type)
                                    {
                                        entityQuery.AddQuery(entity.EntityGuid, entity.Type);
                                    }
                                }
                            }

                            // This runs once per custom field shown in reports. With F such fields
                            // and R rows there are F batch queries, each built from R lookups.
                            Proxy.EntityManager.EntityQuery(entityQuery);

                            foreach (var row in dataTable.Rows)
                            {
                                object guidObj = ((DataRow)row)[dcColumn.Ordinal];
                                if (guidObj is Guid)
                                {
                                    ((DataRow)row)[dc.Ordinal] = GetCustomFieldValueWrapper(customField, (Guid)guidObj);
                                }
                            }
                        }
                    }
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Prefetches the parent name for master editor dialog for device and APs
        /// </summary>
        /// <param name="entities">First search's level of entities</param>
        protected void PrefetchForParentName(IEnumerable<Guid> entities)
        {
            var entityToPrefetch = new List<Guid>();

            foreach (Guid entityGuid in entities)
            {
                var entity = Proxy.EntityManager.GetEntity<IBOEntity>(entityGuid);

                // For each device, its physical parent is collected and prefetched the same way as
                // the first level.
                if (entity != null && entity.Type == EntityType.Device)
                {
                    var device = entity as IBODevice;

                    if (device != null)
                    {
                        entityToPrefetch.Add(device.PhysicalParent);
                    }
                }
            }

            PrefetchForEntityType(entityToPrefetch);
            PrefetchForExtraFlags(entityToPrefetch);
        }

        /// <summary>
        /// Prefetches entitytype for masters only
        /// </summary>
        /// <param name="entities">entites to prefetch</param>
        protected void PrefetchForEntityType(IEnumerable<Guid> entities)
        {
            var queries = new EntityGuidQuery();
            foreach (Guid entityGuid in entities)
            {
                // Identity is fetched with type Unknown first, so PrefetchForExtraFlags can then
                // read each entity's real type from the cache.
                queries.AddQuery(entityGuid, EntityType.Unknown, ValidFlags.Identity);
            }

            Proxy.EntityManager.ExecuteEntityQuery(queries);
        }

        /// <summary>
        /// Prefetches for extra flags
        /// </summary>
        /// <param name="entities">Guids of the entities</param>
        protected void PrefetchForExtraFlags(IEnumerable<Guid> entities)
        {
            var queries = new EntityGuidQuery();
            foreach (Guid entityGuid in entities)
            {
                var entity = Proxy.EntityManager.GetEntity<IBOEntity>(entityGuid);
                // Entities not yet cached are skipped, so this must follow the identity prefetch.
                if (entity != null)
                {
                    queries.AddQuery(entityGuid, entity.Type, ValidFlags.Description | ValidFlags.Options | ValidFlags.Hardware | ValidFlags.Mac | ValidFlags.CreationTimeUtc | ValidFlags.Owners);
                }
            }

            Proxy.EntityManager.ExecuteEntityQuery(queries);
        }

        /// <summary>
        /// Called when [proxy entity query completed].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The event arguments.</param>
        protected virtual void OnProxyEntityQueryCompleted(object sender, EntityQueryCompletedEventArgs e)
        {
            // Only the completion whose id matches the last BeginEntityQuery is handled. Other
            // queries completing on the shared entity manager are ignored.
            if (e.UniqueId == m_searchUniqueId)
            {
                // The id is reset to 0 so that a repeated completion with the same id is not
                // processed twice. This relies on the manager never issuing 0 as an id.
                m_searchUniqueId = 0;
                m_searchCount++;

                // The handler detaches itself first, so the next BeginEntityQuery must call
                // SubscribeProxy again.
                UnsubscribeProxy();
                this.Results = e.Result;

                // The order matters. Subscribers get SearchCompleted before the table is rebuilt,
                // rows hold only guids before the renames, and name, description and other columns
                // are filled after the renames.
                Action action = () =>
                {
                    // Raise only if will be handled
                    if (SearchCompleted != null)
                    {
                        SearchCompleted(sender, e);
                    }

                    PopulateResultTable(e.Result);
                    RenameColumns();
                    MergeAssociatedColumns();
                    // This clears the flag only after a matching completion. If no completion ever
                    // arrives, every later LaunchQuery is a no-op.
                    m_searchActivated = false;
                };

                // The table work and SearchCompleted are marshalled to the UI dispatcher because
                // the completion may arrive on another thread. m_searchActivated stays true until
                // the queued action has run, so LaunchQuery is ignored until then.
                Application.Current.Dispatcher.BeginInvoke(action);
            }
        }

        /// <summary>
        /// Adds the available application types to an application query.
        /// </summary>
        private void ExtraTreatmentforApplicationQuery(EntityPageQuery query)
        {
            // Application types are added only for an ApplicationPageQuery limited to a single
            // entity type. AvailableApplicationTypes must then be non-null.
            if (query.EntityTypes.Count == 1 && query is ApplicationPageQuery)
            {
                ApplicationPageQuery appQuery = query as ApplicationPageQuery;
                foreach (var appType in AvailableApplicationTypes)
                {
                    appQuery.AppTypes.Add(appType);
                }
            }
        }

        /// <summary>
        /// Initializes the results table.
        /// </summary>
        private void InitializeResultsTable()
        {
            // This builds one column per field. PopulateResultTable later clears these columns
            // again before any rows are added.
            this.m_resultsTable.Rows.Clear();
            this.m_resultsTable.Columns.Clear();

            foreach (IField field in m_fields)
            {
                this.m_resultsTable.Columns.Add(field.Name, field.Type);
            }
        }

        /// <summary>
        /// Merges the name, description, creation time and role with the data table
        /// </summary>
        private void MergeAssociatedColumns()
        {
            // InsertColumn goes through SearchResultsHelper, so columns are added after the Guid
            // column. Their ordinals are read back for row writes.
            DataColumn nameColumn = InsertColumn(this.m_resultsTable, FieldName, typeof(string));
            DataColumn descriptionColumn = InsertColumn(this.m_resultsTable, FieldDescription, typeof(string));
            DataColumn creationTimeColumn = InsertColumn(this.m_resultsTable, FieldCreationTime, typeof(DateTime));
            DataColumn roleColumn = InsertColumn(this.m_resultsTable, FieldRole, typeof(string));

            foreach (DataRow row in this.m_resultsTable.Rows)
            {
                // If the Guid column is missing from the table, no row can be matched to an
                // entity, and the loop stops at the first row.
                if (!row.Table.Columns.Contains(FieldGuid))
                {
                    break; //If the last column does not identify an entity, we must stop.
                }

                object objGuid = row[FieldGuid];
                if (objGuid is Guid)
                {
                    Guid guid = (Guid)objGuid;
                    IBOEntity entityFound = Proxy.EntityManager.GetEntity<IBOEntity>(guid);
                    if (entityFound != null)
                    {
                        row[nameColumn.Ordinal] = entityFound.Name;
                        row[descriptionColumn.Ordinal] = entityFound.Description;
                        row[creationTimeColumn.Ordinal] = entityFound.EffectiveCreationTime;

                        // Display the role name
                        var masterRoleGuid = entityFound.Owners.MasterRole;
                        // The role cell is left unset (DBNull) when the entity has no master role
                        // or that role is not in the proxy cache.
                        if (masterRoleGuid != Guid.Empty)
                        {
                            var masterRole = Proxy.EntityManager.GetEntity<IBORole>(masterRoleGuid);
                            if (masterRole != null)
                                row[roleColumn.Ordinal] = masterRole.Name;
                        }
                    }
                }
            }

            // Each column is then handed to the overridable merge. For the base class only the
            // Guid column triggers custom field columns.
            var list = SearchResultsHelper.GetColumnsEnumerator(m_resultsTable);
            foreach (DataColumn item in list)
            {
                MergeAssociatedColumns(m_resultsTable, item);
            }
        }

        /// <summary>
        /// Fills the result data table with the guid returned by the query
        /// </summary>
        /// <param name="results">List of the entity guids</param>
        private void PopulateResultTable(IEnumerable<Guid> results)
        {
            // First clean up some stuff
            m_resultsTable.Rows.Clear();
            // The column layout built by InitializeResultsTable is discarded here. The table
            // restarts with a single Guid column, one row per result, in result order.
            m_resultsTable.Columns.Clear();

            m_resultsTable.Columns.Add(FieldGuid, typeof(Guid));

            foreach (var result in results)
            {
                m_resultsTable.Rows.Add(result);
            }
        }

        /// <summary>
        /// Renames the columns of the result data table
        /// </summary>
        private void RenameColumns()
        {
            foreach (DataColumn dataColumn in m_resultsTable.Columns)
            {
                this.RenameColumn(m_resultsTable, dataColumn);
            }
        }

        /// <summary>
        /// Subscribe to the proxy events if needed
        /// </summary>
        private void SubscribeProxy()
        {
            // The flag keeps the handler from being attached twice, which would process each
            // completion twice.
            if (!m_subscribedProxy && Proxy != null)
            {
                m_subscribedProxy = true;
                Proxy.EntityManager.EntityQueryCompleted += OnProxyEntityQueryCompleted;
            }
        }

        /// <summary>
        /// Unsubscribe to the proxy events if needed
        /// </summary>
        private void UnsubscribeProxy()
        {
            // The flag is cleared only after detaching, and only when Proxy is set.
            if (m_subscribedProxy && Proxy != null)
            {
                Proxy.EntityManager.EntityQueryCompleted -= OnProxyEntityQueryCompleted;
                m_subscribedProxy = false;
            }
        }

        #region Abstract

        /// <summary>
        /// Builds the query object specific to the query type
        /// </summary>
        /// <returns>Query object</returns>
        protected abstract EntityPageQuery BuildQuery();

        /// <summary>
        /// Renames the specified data column
        /// </summary>
        /// <param name="dataTable">Data table</param>
        /// <param name="dataColumn">Data column</param>
        protected virtual void RenameColumn(DataTable dataTable, DataColumn dataColumn)
        {
            // Do nothing
        }

        #endregion

        #endregion
    }
}
