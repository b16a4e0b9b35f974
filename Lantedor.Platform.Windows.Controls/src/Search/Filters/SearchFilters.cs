using System;
using System.Collections.Generic;
using System.Linq;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Platform.Common.Core.CustomFields;
using Lantedor.Platform.Windows.Controls.Filters;
using Lantedor.Platform.Windows.Controls.Search.Enumerations;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Config;
using Lantedor.Synergis.Common.Enumerations;
using System.Collections;
using Lantedor.Platform.Windows.Controls.ConfigFilters;
using Lantedor.Directory.Proxy.Helpers;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;


namespace Lantedor.Platform.Windows.Controls.Search.Filters
{
    /// <summary>
    /// Helpers that create search filters
    /// </summary>
    public class SearchFilters
    {
        /// <summary>
        /// Clears a filter's value.
        /// </summary>
        /// <param name="filter">The filter.</param>
        public static void ClearFilterValue(FilterBase filter)
        {
            // Only string, entity and enumeration filters can be cleared; any other filter type is
            // left untouched.
            var stringFilter = filter as StringFilter;
            if (stringFilter != null)
            {
                ClearStringFilterValue(stringFilter);
                // Each branch returns, so only the first matching type is cleared.
                return;
            }

            var entityFilter = filter as EntityFilter;
            if (entityFilter != null)
            {
                ClearEntityFilterValue(entityFilter);
                return;
            }

            var enumFilter = filter as EnumerationFilter;
            if (enumFilter != null)
            {
                ClearEnumerationFilterValue(enumFilter);
            }
        }

        /// <summary>
        /// Gets the action filter
        /// </summary>
        /// <param name="workspace">The workspace.</param>
        /// <returns></returns>
        public static FilterBase GetActionFilter(IWorkspace workspace)
        {
            var filter = new ActionFilter();
            filter.Initialize(workspace);
            filter.FilterName = "Action";
            filter.Title = TLanguage.GetString(Languages.i703);
            filter.IsApplied = false;

            return filter;
        }

        /// <summary>
        /// Adds the 'Cardholder Type' filter
        /// </summary>
        /// <returns>Returns a Filter that can filter by cardholder type.</returns>
        public static FilterBase GetCardholderTypeFilter(IWorkspace workspace)
        {
            return GetEnumerationFilter(TLanguage.GetString(Languages.i1805), "CardholderType", typeof(SearchCardholderTypes), workspace);
        }

        /// <summary>
        /// Adds the 'Created on' filter
        /// </summary>
        /// <returns>Returns a Filter that can filter by creation time.</returns>
        public static FilterBase GetCreationTimeFilter(IWorkspace workspace)
        {
            return GetDateTimeFilter(TLanguage.GetString(Languages.i17259), "CreationTime", workspace);
        }

        public static FilterBase GetCredentialAssignmentsFilter(Epsilon.Common.Interfaces.Workspace.IWorkspace workspace)
        {
            return GetEnumerationFilter(TLanguage.GetString(Languages.i11509), "CredentialAssigned", typeof(SearchAssignments), workspace);
        }

        /// <summary>
        /// Gets the custom field filter.
        /// </summary>
        /// <param name="entityType">Type of the entity.</param>
        /// <param name="workspace">The workspace.</param>
        /// <param name="name">The name.</param>
        /// <returns></returns>
        public static CustomFieldFilter GetCustomFieldFilter(EntityTypeData entityType, IWorkspace workspace, string name)
        {
            return GetCustomFieldFilter(entityType, workspace, name, TLanguage.GetString(Languages.i1823));
        }

        /// <summary>
        /// Gets the custom field filter.
        /// </summary>
        /// <param name="entityType">Type of the entity.</param>
        /// <param name="workspace">The workspace.</param>
        /// <param name="name">The name.</param>
        /// <param name="title">The title.</param>
        /// <returns></returns>
        public static CustomFieldFilter GetCustomFieldFilter(EntityTypeData entityType, IWorkspace workspace, string name, string title)
        {
            var customFieldFilter = new CustomFieldFilter();
            // Parameters are set between BeginSetup and EndSetup so the filter is configured as
            // one step.
            customFieldFilter.BeginSetup();
            customFieldFilter.Initialize(workspace);
            customFieldFilter.FilterName = name;
            customFieldFilter.Title = title;
            customFieldFilter.IsApplied = false;
            customFieldFilter.SetParameters(entityType);
            customFieldFilter.EndSetup();
            return customFieldFilter;
        }

        /// <summary>
        /// Gets the custom field filters which are associated with the specified entity types.
        /// </summary>
        /// <param name="entityTypes">The entity types.</param>
        /// <param name="workspace">The workspace.</param>
        /// <returns></returns>
        public static IList<CustomFieldFilter> GetCustomFieldFilters(IList<EntityType> entityTypes, IWorkspace workspace)
        {
            // Wraps the plain list so both overloads go through the same expansion of custom
            // entity types.
            return GetCustomFieldFilters(new EntityTypeCollectionData(entityTypes), workspace);
        }

        /// <summary>
        /// Gets the custom field filters which are associated with the specified entity types.
        /// </summary>
        /// <param name="entityTypes">The entity types.</param>
        /// <param name="workspace">The workspace.</param>
        /// <returns></returns>
        public static IList<CustomFieldFilter> GetCustomFieldFilters(IEntityTypeCollectionData entityTypes, IWorkspace workspace)
        {
            var customFieldFilters = new List<CustomFieldFilter>();
            // A CustomEntity entry expands to one entry per custom type when any are listed;
            // otherwise, like every other type, it gives one entry.
            var entities = entityTypes.SelectMany(e => e == EntityType.CustomEntity && entityTypes.CustomTypes.Any() ? entityTypes.CustomTypes.Select(t => new EntityTypeData(EntityType.CustomEntity, t)) : new[] { new EntityTypeData(e) }).ToList();
            foreach (var entityTypeData in entities)
            {
                var customFields = CustomFieldHelper.GetRelatedCustomFields(workspace.Proxy, entityTypeData);
                // Types with no related custom fields get no filter, so the result can be empty.
                if (customFields.Count > 0)
                {
                    // All these filters share the name "CustomFields"; only the title, which
                    // carries the entity type name, tells them apart.
                    var customFieldFilter = GetCustomFieldFilter(entityTypeData, workspace, "CustomFields", string.Concat(TLanguage.GetString(Languages.i1823), " (", entityTypeData.GetName(workspace.Proxy), ")"));
                    customFieldFilters.Add(customFieldFilter);
                }
            }

            // With exactly one filter the entity type suffix is dropped, since there is nothing to
            // tell apart.
            if (customFieldFilters.Count == 1)
            {
                customFieldFilters[0].Title = TLanguage.GetString(Languages.i1823);
            }

            return customFieldFilters;
        }

        /// <summary>
        /// Creates a date and time filter.
        /// </summary>
        /// <param name="title">The title.</param>
        /// <param name="name">The name.</param>
        /// <param name="workspace">The workspace.</param>
        /// <returns></returns>
        public static DateTimeFilter GetDateTimeFilter(string title, string name, IWorkspace workspace, bool isFutureDateSupported = false)
        {
            var filter = new DateTimeFilter();
            filter.Initialize(workspace);
            filter.FilterName = name;
            filter.Title = title;
            filter.IsApplied = false;
            // Off by default, so callers opt in to allowing future dates.
            filter.IsFutureDateSupported = isFutureDateSupported;
            return filter;
        }

        /// <summary>
        /// Adds the 'Description' filter
        /// </summary>
        /// <returns>Returns a Filter that can filter by description.</returns>
        public static FilterBase GetDescriptionFilter(IWorkspace workspace)
        {
            return GetStringFilter(TLanguage.GetString(Languages.i118), "Description", workspace);
        }

        /// <summary>
        /// Adds the 'Device Type' filter
        /// </summary>
        /// <returns>Returns a Filter that can filter by device type.</returns>
        public static FilterBase GetDeviceFilter(IWorkspace workspace)
        {
            return GetEnumerationFilter(TLanguage.GetString(Languages.i119), "DeviceType", typeof(SearchDeviceTypes), workspace);
        }

        /// <summary>
        /// Adds the 'Device Type' filter
        /// </summary>
        /// <returns>Returns a Filter that can filter by device type.</returns>
        public static FilterBase GetDeviceTypeFilter(IList<DeviceType> acceptedTypes, IWorkspace workspace)
        {
            return GetEnumerationFilter(TLanguage.GetString(Languages.i119), "DeviceType", typeof(DeviceType), acceptedTypes, workspace);
        }

        /// <summary>
        /// Adds the 'Domain Event' filter
        /// </summary>
        /// <returns>Returns a Filter that can filter by event type.</returns>
        public static FilterBase GetDomainEventFilter(IWorkspace workspace)
        {
            var filter = new DomainEventFilter();
            filter.Initialize(workspace);
            filter.FilterName = "DomainEvent";
            filter.Title = TLanguage.GetString(Languages.i588);
            filter.IsApplied = false;
            return filter;
        }

        /// <summary>
        /// Gets the entity filter
        /// </summary>
        /// <param name="title">The title</param>
        /// <param name="name">The name.</param>
        /// <param name="entityType">The allowed entity type.</param>
        /// <param name="workspace">The workspace</param>
        public static EntityFilter GetEntityFilter(string title, string name, EntityType entityType, IWorkspace workspace)
        {
            var filter = new EntityFilter();
            filter.Initialize(workspace);
            filter.FilterName = name;
            filter.Title = title;
            filter.IsApplied = false;
            filter.SetParameters(entityType);
            return filter;
        }

        /// <summary>
        /// Gets the enumeration filter
        /// </summary>
        /// <param name="title">The title</param>
        /// <param name="name">The name</param>
        /// <param name="entityTypes">The choices allowed by the filter.</param>
        /// <param name="workspace">The workspace</param>
        public static EnumerationFilter GetEntityFilter(string title, string name, IEnumerable<EntityType> entityTypes, IWorkspace workspace)
        {
            return GetEnumerationFilter(title, name, typeof(EntityType), entityTypes, workspace);
        }

        /// <summary>
        /// Gets the entity filter.
        /// </summary>
        /// <param name="title">The title.</param>
        /// <param name="name">The name.</param>
        /// <param name="workspace">The workspace.</param>
        /// <returns></returns>
        public static EntityFilter GetEntityFilter<TEntityFilterConfigType>(string title, string name, IWorkspace workspace)
            where TEntityFilterConfigType : EntityFilterConfig
        {
            EntityFilter filter = new EntityFilter();
            filter.Initialize(workspace);
            filter.FilterName = name;
            filter.Title = title;
            filter.IsApplied = false;
            // The filter is set as its own report filter.
            filter.ReportFilter = filter;
            // SettingParameters stays true only while parameters are applied, so they are set as
            // setup rather than as a user change.
            filter.SettingParameters = true;
            filter.SetParameters(typeof(TEntityFilterConfigType));
            filter.SettingParameters = false;
            return filter;
        }

        /// <summary>
        /// Adds the 'Entity Type' filter
        /// </summary>
        /// <returns>Returns a Filter that can filter by entity type.</returns>
        public static FilterBase GetEntityTypesFilter(IEntityTypeCollectionData entityTypeMaskList, IWorkspace workspace)
        {
            // Preselects every type and offers a search box, unlike the referenced entity type
            // filter, which does neither.
            var filter = new EntityTypeFilter(selectAllByDefault: true, supportsSearch: true);
            filter.Initialize(workspace);
            filter.FilterName = "EntityType";
            filter.Title = TLanguage.GetString(Languages.i352);
            filter.IsApplied = false;
            filter.SettingParameters = true;
            filter.SetSelectableTypes(entityTypeMaskList);
            filter.SettingParameters = false;
            return filter;
        }

        /// <summary>
        /// Gets the enumeration filter
        /// </summary>
        /// <param name="title">The title</param>
        /// <param name="name">The name</param>
        /// <param name="enumeration">The type of the enumeration for the filter</param>
        /// <param name="workspace">The workspace</param>
        public static EnumerationFilter GetEnumerationFilter(string title, string name, Type enumeration, IWorkspace workspace)
        {
            // Passing null for the accepted values means every value of the enumeration is
            // offered.
            return GetEnumerationFilter<Enum>(title, name, enumeration, null, workspace);
        }

        /// <summary>
        /// Defaults to multiple selection.
        /// </summary>
        public static EnumerationFilter GetEnumerationFilter<T>(string title, string name, Type enumeration, IEnumerable<T> acceptedValuesFilter, IWorkspace workspace)
        {
            return GetEnumerationFilter(title, name, enumeration, acceptedValuesFilter, workspace, true);
        }

        public static EnumerationFilter GetEnumerationFilter<T>(
            string title,
            string name,
            Type enumeration,
            IEnumerable<T> acceptedValuesFilter,
            IWorkspace workspace,
            bool isMultiSelection)
        {
            // Checked before the filter is created, so a non-enum type throws ArgumentException
            // without creating or initializing a filter.
            if (!enumeration.IsEnum)
                throw new ArgumentException("enumeration parameter must be an enum type");

            var filter = new EnumerationFilter();
            filter.Initialize(workspace);
            if (acceptedValuesFilter != null)
            {
                // Only the listed values are offered; an empty list offers none.
                filter.SetParameters(enumeration, acceptedValuesFilter.ToArray());
            }
            else
            {
                filter.SetParameters(enumeration);
            }
            filter.FilterName = name;
            filter.Title = title;
            filter.IsApplied = false;
            filter.EnableMultiSelection = isMultiSelection;
            return filter;
        }

        /// <summary>
        /// Adds the 'First Name' filter
        /// </summary>
        /// <returns>Returns a Filter that can filter by first name.</returns>
        public static FilterBase GetFirstNameFilter(IWorkspace workspace)
        {
            return GetStringFilter(TLanguage.GetString(Languages.i1886), "FirstName", workspace);
        }

        /// <summary>
        /// Adds the 'Interface Module Name' filter
        /// </summary>
        /// <returns>Returns a Filter that can filter by interface module name.</returns>
        public static FilterBase GetInterfaceModuleNameFilter(IWorkspace workspace)
        {
            return GetStringFilter(TLanguage.GetString(Languages.i10545), "InterfaceModuleName", workspace);
        }

        /// <summary>
        /// Adds the 'Last Name' filter
        /// </summary>
        /// <returns>Returns a Filter that can filter by last name.</returns>
        public static FilterBase GetLastNameFilter(IWorkspace workspace)
        {
            return GetStringFilter(TLanguage.GetString(Languages.i1887), "LastName", workspace);
        }

        /// <summary>
        /// Adds the 'Name' filter
        /// </summary>
        /// <returns>Returns a Filter that can filter by entity name.</returns>
        public static FilterBase GetNameFilter(IWorkspace workspace)
        {
            var nameFilter = GetStringFilter(TLanguage.GetString(Languages.i159), "EntityName", workspace);
            // The name filter is the only one created already applied, so a new search starts with
            // it active.
            nameFilter.IsApplied = true;
            return nameFilter;
        }

        /// <summary>
        /// Adds the 'Partition Name' filter
        /// </summary>
        /// <returns>Returns a Filter that can filter by partition name.</returns>
        public static FilterBase GetPartitionFilter(IWorkspace workspace)
        {
            var filter = GetEntityFilter<PartitionFilterConfig>(TLanguage.GetString(Languages.i100), "PartitionName", workspace);
            return filter;
        }

        /// <summary>
        /// Adds the 'Physical Name' filter
        /// </summary>
        /// <returns>Returns a Filter that can filter by physical name.</returns>
        public static FilterBase GetPhysicalNameFilter(IWorkspace workspace)
        {
            return GetStringFilter(TLanguage.GetString(Languages.i2134), "PhysicalName", workspace);
        }

        /// <summary>
        /// Adds the 'Role' filter
        /// </summary>
        /// <returns>Returns a Filter that can filter by role name.</returns>
        public static FilterBase GetRoleFilter<T>(IWorkspace workspace) where T : EntityFilterConfig
        {
            return GetEntityFilter<T>(TLanguage.GetString(Languages.i4918), "RoleName", workspace);
        }

        /// <summary>
        /// Adds the 'Role' filter
        /// </summary>
        /// <returns>Returns a Filter that can filter by role name.</returns>
        public static FilterBase GetRoleFilter(IList<Guid> roleTypes, IWorkspace workspace)
        {
            var roleFilter = GetEntityFilter<RoleFilterConfig>(TLanguage.GetString(Languages.i4918), "RoleName", workspace);
            // Without role types the filter keeps the defaults from RoleFilterConfig.
            if (roleTypes.Count > 0)
            {
                // Role is added once as a type before the role type ids are attached to it.
                if (!roleFilter.m_entityBrowser.EntityTypes.Contains(EntityType.Role))
                    roleFilter.m_entityBrowser.EntityTypes.Add(EntityType.Role);

                roleFilter.m_entityBrowser.EntityTypes.Add(EntityType.Role, roleTypes);
            }

            return roleFilter;
        }

        public static EntityFilter GetReferencedEntityFilter(IEnumerable<EntityType> entityTypes, IWorkspace workspace)
        {
            var entityFilter = new EntityFilter();
            entityFilter.Initialize(workspace);
            entityFilter.FilterName = "SourceEntity";
            entityFilter.Title = TLanguage.GetString(Languages.i18204);
            entityFilter.IsApplied = false;
            entityFilter.ReportFilter = entityFilter;
            // Given a minimum height of 350, which no other factory here sets.
            entityFilter.MinHeight = 350;
            entityFilter.SettingParameters = true;
            // The entity types are passed boxed as objects, as this SetParameters overload takes
            // them.
            entityFilter.SetParameters(entityTypes.Cast<object>().ToArray());
            entityFilter.SettingParameters = false;
            return entityFilter;
        }

        public static FilterBase GetReferencedEntityTypeFilter(List<EntityType> entityTypes, IWorkspace workspace)
        {
            // Starts with nothing selected and no search box, the reverse of GetEntityTypesFilter.
            var entityTypeFilter = new EntityTypeFilter(selectAllByDefault: false, supportsSearch: false);
            entityTypeFilter.Initialize(workspace);
            entityTypeFilter.FilterName = "SourceEntityType";
            entityTypeFilter.Title = TLanguage.GetString(Languages.i18205);
            entityTypeFilter.IsApplied = false;
            entityTypeFilter.SettingParameters = true;
            entityTypeFilter.SetSelectableTypes(new EntityTypeCollectionData(entityTypes));
            entityTypeFilter.SettingParameters = false;
            return entityTypeFilter;
        }

        /// <summary>
        /// Adds a string filter
        /// </summary>
        /// <returns>Returns a Filter that can filter by string content.</returns>
        public static StringFilter GetStringFilter(string title, IWorkspace workspace)
        {
            // This overload sets no FilterName, so the filter is told apart only by its title.
            var filter = new StringFilter();
            filter.Initialize(workspace);
            filter.Title = title;
            filter.IsApplied = false;
            return filter;
        }

        /// <summary>
        /// Adds a string filter to search by property name
        /// </summary>
        /// <returns>Returns a Filter that can filter by string content.</returns>
        public static StringFilter GetStringFilter(string title, string name, IWorkspace workspace)
        {
            var filter = new StringFilter();
            filter.Initialize(workspace);
            filter.FilterName = name;
            filter.Title = title;
            filter.IsApplied = false;
            return filter;
        }

        /// <summary>
        /// Adds the 'Unit' filter.
        /// </summary>
        /// <returns></returns>
        public static FilterBase GetUnitNameFilter(IWorkspace workspace)
        {
            return GetStringFilter(TLanguage.GetString(Languages.i1794), "UnitName", workspace);
        }

        #region Static Methods

        static void ClearEntityFilterValue(EntityFilter entityFilter)
        {
            // Reset clears the value, then the filter is also marked not applied so it no longer
            // takes part in the search.
            entityFilter.Reset();
            entityFilter.IsApplied = false;
        }

        static void ClearEnumerationFilterValue(EnumerationFilter enumerationFilter)
        {
            enumerationFilter.Reset();
            enumerationFilter.IsApplied = false;
        }

        static void ClearStringFilterValue(StringFilter stringFilter)
        {
            // Uses an empty string rather than null to clear the text.
            stringFilter.TextSearch = string.Empty;
            stringFilter.IsApplied = false;
        }
        #endregion
    }
}
