using System;
using System.Collections.Generic;
using System.Linq;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Platform.Windows.Controls.Filters;
using Lantedor.Synergis.Common.Config;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.Services;
using Lantedor.Synergis.Windows.Data.FeatureManager;
using Lantedor.Sentinel.Resources;

namespace Lantedor.Platform.Windows.Controls.Search.Filters
{
    /// <summary>
    /// Base class for search filter
    /// </summary>
    public abstract class SearchFilterBase : ISearchFilter, IDisposable
    {

        #region Fields

        /// <summary>
        /// Built lazily by the Filters getter and refilled in place by ClearFilters, so the list
        /// instance survives a rebuild.
        /// </summary>
        private List<FilterBase> m_filters;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the object containing the entity types in the search
        /// </summary>
        public IEntityTypeCollectionData EntityTypes { get; set; }

        /// <summary>
        /// Gets the filters used to search for tasks.
        /// </summary>
        public List<FilterBase> Filters
        {
            get
            {
                // An empty list counts as undefined too, so a subclass whose DefineFilters adds
                // nothing gets DefineFilters called again on every read.
                if (m_filters == null || m_filters.Count == 0)
                {
                    // DefineFilters reads Workspace and EntityTypes, so reading Filters before
                    // Initialize builds filters with a null workspace.
                    DefineFilters();
                }

                return m_filters;
            }
        }

        /// <summary>
        /// Check if the instance has been disposed.
        /// </summary>
        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Get the proxy.
        /// </summary>
        public IDatastoreProxy Proxy { get; private set; }

        /// <summary>
        /// Gets the workspace
        /// </summary>
        public IWorkspace Workspace { get; private set; }

        #endregion

        #region Construction, Initialization and Cleanup

        /// <summary>
        /// Initializes a new instance of the <see cref="SearchFilterBase"/> class.
        /// </summary>
        protected SearchFilterBase()
        {
            // Starts empty, so until a caller fills it the entity type filter and the role filter
            // are left out.
            EntityTypes = new EntityTypeCollectionData();
        }

        /// <summary>
        /// Dispose the task
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Dispose filters
        /// </summary>
        /// <param name="disposing">.</param>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Reading Filters here can build the list just to dispose it when nothing has read
                // it yet.
                foreach (var filter in Filters)
                {
                    filter.Dispose();
                }
                IsDisposed = true;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Gets the name of the custom field filter by entity type.
        /// </summary>
        /// <param name="entityType">Type of the entity.</param>
        /// <returns></returns>
        public static string GetCustomFieldFilterName(EntityType entityType)
        {
            return $"CustomFields_{entityType}";
        }

        /// <summary>
        /// Gets the title of the custom field filter by entity type.
        /// </summary>
        /// <param name="entityType">Type of the entity.</param>
        /// <returns></returns>
        public static string GetCustomFieldFilterTitle(EntityType entityType)
        {
            // The resource string is used as a format pattern; an entity type with no enumeration
            // attribute fills it with an empty name.
            return string.Format(TLanguage.GetString(Languages.i1822), GetEntityTypeName(entityType));
        }


        /// <summary>
        /// Initializes the filter
        /// </summary>
        /// <param name="workspace">The workspace</param>
        public virtual void Initialize(IWorkspace workspace)
        {
            if (workspace == null)
            {
                // Initialize must run before Filters is read, since every filter factory is handed
                // this workspace.
                throw new ArgumentNullException();
            }

            Workspace = workspace;
            Proxy = workspace.Proxy;
        }
        #endregion

        #region Protected Methods

        /// <summary>
        /// Adds a filter to the list of search filters
        /// </summary>
        /// <param name="filter">The filter to add.</param>
        protected void AddFilter(FilterBase filter)
        {
            m_filters.Add(filter);
        }

        /// <summary>
        /// Clears the filters.
        /// </summary>
        protected void ClearFilters()
        {
            if (m_filters == null)
            {
                m_filters = new List<FilterBase>();
            }
            else
            {
                m_filters.Clear();
            }
        }

        /// <summary>
        /// Define the default filter
        /// </summary>
        protected virtual void DefineFilters()
        {
            // Clear the filters and re-add them from scratch
            ClearFilters();

            // Base filters go in before custom field filters, which fixes the order they are shown
            // in.
            InsertBaseFilters();

            InsertCustomFieldsFilters();
        }

        /// <summary>
        /// Inserts the base filters.
        /// </summary>
        protected void InsertBaseFilters()
        {
            InsertBaseFilters<Platform.Windows.Controls.ConfigFilters.RoleFilterConfig>();
        }

        /// <summary>
        /// Inserts the base filters.
        /// </summary>
        protected void InsertBaseFilters<TRoleFilterConfig>() where TRoleFilterConfig : EntityFilterConfig
        {
            AddFilter(SearchFilters.GetNameFilter(Workspace));
            AddFilter(SearchFilters.GetDescriptionFilter(Workspace));
            AddFilter(SearchFilters.GetCreationTimeFilter(Workspace));
            // A single entity type leaves nothing to choose between, so the entity type filter is
            // only added for two or more.
            if (EntityTypes.Count > 1)
            {
                AddFilter(SearchFilters.GetEntityTypesFilter(EntityTypes, Workspace));
            }

            // The partition filter is shown only while this feature is reported available.
            if (FeatureAvailabilityManager.Instance.IsAvailable("9260e773-4d06-4778-99e6-a638b2e4e6e1"))
            {
                AddFilter(SearchFilters.GetPartitionFilter(Workspace));
            }

            // The role filter is added when at least one type other than Role is searched; a
            // search over roles alone gets none.
            if (EntityTypes.Any(entityType => entityType != EntityType.Role))
            {
                InsertRoleFilter<TRoleFilterConfig>();
            }
        }

        /// <summary>
        /// Inserts the custom fields filters.
        /// </summary>
        protected void InsertCustomFieldsFilters()
        {
            var customFieldFilters = SearchFilters.GetCustomFieldFilters(EntityTypes, Workspace);
            foreach (var filter in customFieldFilters)
            {
                AddFilter(filter);
            }
        }

        /// <summary>
        /// Inserts the role filter.
        /// </summary>
        protected void InsertRoleFilter()
        {
            AddFilter(SearchFilters.GetRoleFilter(EntityTypes.RoleTypes.ToList(), Workspace));
        }

        /// <summary>
        /// Inserts the role filter.
        /// </summary>
        protected void InsertRoleFilter<T>() where T : EntityFilterConfig
        {
            AddFilter(SearchFilters.GetRoleFilter<T>(Workspace));
        }
        #endregion

        /// <summary>
        /// Returns an empty string when the value carries no enumeration attribute, so a title is
        /// always produced.
        /// </summary>
        private static string GetEntityTypeName(Enum enumValue)
        {
            var attr = enumValue.GetEnumerationAttribute();

            if (attr != null)
            {
                return TLanguage.GetString(attr.ResourceId);
            }

            return string.Empty;
        }
    }
}
