/*
 * Provides a report filter that lets the user pick custom fields of the configured entity types
 * from a context menu and enter a search value for each one. SetParameters records the entity
 * types. EnsureResourcesInitialized then gathers every field flagged ShowInReports, sorts the
 * fields through ComparableCustomFieldWrapper, and builds nested entity and group submenus of
 * CFMenuItem entries. Choosing an entry creates a search item. Edits to that item are written into
 * the shared m_criteria, keyed by field Guid, and m_criteria is assigned to Value once it holds
 * entries. A proxy invalidation of custom field definitions clears the criteria, removes the shown
 * items and rebuilds the menu at once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Platform.Common.Core.CustomFields;
using Lantedor.Platform.Security;
using Lantedor.Platform.Windows.Controls.CustomFields;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs;
using Lantedor.Synergis.Common.Interfaces.Reporting;
using Lantedor.Synergis.Common.Enumerations ;
using Lantedor.Synergis.Routables.Events;
using Lantedor.Synergis.Windows.Data.FeatureManager;
using Lantedor.Platform.Windows.Controls.TypedFields ;
using Lantedor.Platform.Windows.Controls.TypedFields.TypedFieldItems ;
using Lantedor.Directory.Proxy.Helpers;


namespace Lantedor.Platform.Windows.Controls.Filters
{
    /// <summary>
    /// CustomField filtering control
    /// </summary>
    public class CustomFieldFilter : TypedFieldFilterBase
    {
        #region Fields

        // used to sort the custom fields filters by group name, group priority and field name
        internal sealed class ComparableCustomFieldWrapper : IComparable, IComparable<ComparableCustomFieldWrapper>
        {
            /// <summary>
            /// CustomField instance.
            /// </summary>
            public ICustomField CustomField { get; private set; }

            /// <summary>
            /// Initializes a new instance of the <see cref="ComparableCustomFieldWrapper"/> class.
            /// </summary>
            /// <param name="objCustomField">The CustomField instance to wrap.</param>
            public ComparableCustomFieldWrapper(ICustomField objCustomField)
            {
                CustomField = objCustomField;
            }

            /// <summary>
            /// Compares this instance with a specified <see cref="ComparableCustomFieldWrapper"></see> instance.
            /// </summary>
            /// <returns>
            /// Signed number indicating the relative values of this instance and the other parameter.
            /// Zero if the values are equal, greater than zero if this instance is greater and less than zero otherwise.
            /// </returns>
            public int CompareTo(ComparableCustomFieldWrapper other)
            {
                // A null other raises ArgumentException instead of sorting first. This includes
                // any object that is not a wrapper, since CompareTo(object) passes it through as
                // null.
                if (other == null)
                {
                    throw new ArgumentException();
                }

                // Group name is the primary key. Priority, field name and Guid only break ties
                // inside the same group.
                int comparisonResult = string.Compare(CustomField.GroupName, other.CustomField.GroupName);
                if (comparisonResult != 0)
                {
                    // string.Compare puts a null or empty group before any named one, and negating
                    // the result moves ungrouped fields after the named groups. Example: ""
                    // against "Access" compares negative, the sign is flipped to positive, so the
                    // ungrouped field sorts last.
                    if (string.IsNullOrEmpty(CustomField.GroupName) || string.IsNullOrEmpty(other.CustomField.GroupName))
                    {
                        // This is a special case to reverse the order if the group is null/empty
                        comparisonResult = -comparisonResult;
                    }
                }
                else
                {
                    // Within one group, a lower GroupPriority sorts first.
                    comparisonResult = CustomField.GroupPriority.CompareTo(other.CustomField.GroupPriority);
                    if (comparisonResult == 0)
                    {
                        comparisonResult = string.Compare(CustomField.FieldName, other.CustomField.FieldName);
                        
                        if (comparisonResult == 0)
                        {
                            // SortedList rejects keys that compare equal. The Guid text tiebreak
                            // stops two distinct fields that share group, priority and name from
                            // colliding when EnsureResourcesInitialized inserts them.
                            comparisonResult = string.Compare(CustomField.Guid.ToString(), other.CustomField.Guid.ToString());
                        }
                    }
                }

                return comparisonResult;
            }

            /// <summary>
            /// Compares this instance with a specified object.
            /// </summary>
            /// <returns>
            /// Signed number indicating the relative values of this instance and the other parameter.
            /// Zero if the values are equal, greater than zero if this instance is greater and less than zero otherwise.
            /// </returns>
            public int CompareTo(object obj)
            {
                return CompareTo(obj as ComparableCustomFieldWrapper);
            }
        }

        /// <summary>
        /// Custom Field Menu Item, save the CF triggering this event
        /// </summary>
        public sealed class CFMenuItem : MenuItem
        {
            /// <summary>
            /// Gets the custom field attached to the menu item.
            /// </summary>
            public ICustomField CustomField { get; private set; }

            /// <summary>
            /// Static constructor to set the style of this menu item
            /// </summary>
            static CFMenuItem()
            {
                // Runs once per type. Any exception, such as one from a null Application.Current,
                // is swallowed so it does not stop the type from initializing.
                try
                {
                    // Derives a style from the application's PianoGlassMenuItem resource and
                    // stores it under the CFMenuItem type key, so every instance picks it up as
                    // its implicit style. Nothing is registered when that resource is missing or
                    // is not a Style.
                    Style style = Application.Current.Resources["PianoGlassMenuItem"] as Style;
                    if (style != null)
                    {
                        var newStyle = new Style(typeof(CFMenuItem), style);
                        Application.Current.Resources.Add(typeof(CFMenuItem), newStyle);
                    }
                }
                catch { }
            }

            /// <summary>
            /// Creates an instance of a Menu Item for custom fields
            /// </summary>
            /// <param name="cf">The Custom Field</param>
            public CFMenuItem(ICustomField cf)
                : base()
            {
                // The field is required because both the header and the click handler read it.
                if (cf == null)
                {
                    throw new ArgumentNullException();
                }

                CustomField = cf;
                Header = cf.FieldName;
            }
        }

        /// <summary>
        /// Gates EnsureResourcesInitialized so the menu is built once. OnProxyEntityInvalidated
        /// clears it to force a rebuild.
        /// </summary>
        private bool m_isResourcesInitialized;
        /// <summary>
        /// Entity types whose custom fields are offered. SetParameters replaces the list, and it is
        /// read only when the menu is built.
        /// </summary>
        private IList<EntityTypeData> m_entityTypes = new List<EntityTypeData>();
        /// <summary>
        /// Holds one criterion per field Guid for the fields currently shown. AddCustomFieldItem
        /// and InitializeValue assign this object itself to Value.
        /// </summary>
        private CustomFieldCriteria m_criteria = new CustomFieldCriteria();

        #endregion

        #region Properties
        /// <summary>
        /// Datastore proxy in use for all lists
        /// </summary>
        public IDatastoreProxy EntitySelectorProxy => Proxy;

        #endregion

        #region Overridden
        /// <summary>
        /// Handle Dispose
        /// </summary>
        /// <param name="disposing">True if disposing, false otherwise</param>
        protected override void Dispose(bool disposing)
        {
            // Base disposal runs first. The item handlers and the proxy subscription are then
            // released so none of them keeps this control referenced.
            base.Dispose(disposing);

            if (disposing)
            {
                if (m_lstFilterView != null)
                {
                    foreach (var item in m_lstFilterView)
                    {
                        item.ValueChanged -= OnCustomFieldItemChanged;
                        item.IsValidChanged -= OnCustomFieldItemIsValidChanged;
                    }
                    m_lstFilterView.Clear();
                }

                if (Proxy != null)
                {
                    Proxy.EntityManager.EntityInvalidated -= OnProxyEntityInvalidated;
                }
            }
        }

        /// <summary>
        /// Each edit rebuilds the criterion for that field and stores it under the field's Guid,
        /// replacing the earlier one. An event without a value leaves the criteria unchanged.
        /// </summary>
        private void OnCustomFieldItemChanged(object sender, TypedFieldEventArgs source)
        {
            if (source != null && source.Value != null)
            {
                Guid fieldGuid = source.Value.GuidValue;
                m_criteria[fieldGuid] = ConversionHelper.ToCriterion(source.Value);
            }
        }

        private void OnCustomFieldItemIsValidChanged(object sender, TypedFieldEventArgs source)
        {
            UpdateValidState();
        }

        private void OnMenuItemAddCustomFieldClick(object sender, RoutedEventArgs e)
        {
            // Entity and group headers are plain MenuItem instances, so only a CFMenuItem source,
            // which carries its field, adds a filter item.
            CFMenuItem menuItem = e.Source as CFMenuItem;
            if (menuItem != null)
            {
                AddCustomFieldItem(menuItem.CustomField);
            }
        }

        /// <summary>
        /// Initialize this control
        /// </summary>
        /// <param name="workspace">Workspace</param>
        public override void Initialize(IWorkspace workspace)
        {
            base.Initialize(workspace);
            // Dispose removes this same handler, so the two calls stay paired.
            Proxy.EntityManager.EntityInvalidated += OnProxyEntityInvalidated;
        }

        private void OnProxyEntityInvalidated(object sender, EntityInvalidatedEventArgs e)
        {
            // Only custom field updates carrying LoadSpecialData trigger a reset. When one
            // arrives, the criteria are emptied, the menu is rebuilt from fresh definitions and
            // any displayed items are removed.
            if (e.Updates.Any(i => i.EntityType == EntityType.CustomField && i.IsFlagSet(ValidFlags.LoadSpecialData)))
            {
                m_criteria?.ClearAll();
                m_isResourcesInitialized = false;
                EnsureResourcesInitialized();
                if (FilterView.Any())
                {
                    FilterView.Clear();
                }
            }
        }

        /// <summary>
        /// The menu is built first because building it is what sets CanAddFilter to false when no
        /// field could be offered.
        /// </summary>
        public override bool IsFilterValidforSystem()
        {
            EnsureResourcesInitialized();

            return m_filter.CanAddFilter;
        }

        public override void RemoveTypedFieldItem(TypedFieldItem typedFieldItem)
        {
            if (typedFieldItem != null)
            {
                // Matches the item to its criterion by Guid. Only the first match is removed, and
                // nothing is removed when no criterion is found.
                var customFieldCriterion = m_criteria.Values.Where(filterView => filterView.CustomFieldGuid == typedFieldItem.GuidValue);
                if (customFieldCriterion.Count() >= 1)
                {
                    typedFieldItem.ValueChanged -= OnCustomFieldItemChanged;
                    typedFieldItem.IsValidChanged -= OnCustomFieldItemIsValidChanged;
                    m_criteria.Remove(customFieldCriterion.ElementAt(0));
                    m_lstFilterView.Remove(typedFieldItem);
                }
            }

            // With no criteria left the filter value is cleared. Validity is recomputed whether or
            // not anything was removed.
            if (m_criteria.Values.Count <= 0)
            {
                Value = null;
            }

            UpdateValidState();
        }

        /// <summary>
        /// Reset this squid to empty
        /// </summary>
        public override void Reset()
        {
            // Handlers are detached before the list is cleared. A new criteria object replaces the
            // old one, so an earlier Value no longer receives edits.
            base.Reset();

            foreach (var item in m_lstFilterView)
            {
                item.ValueChanged -= OnCustomFieldItemChanged;
                item.IsValidChanged -= OnCustomFieldItemIsValidChanged;
            }
            m_lstFilterView.Clear();
            m_criteria = new CustomFieldCriteria();
            Value = null;
        }

        /// <summary>
        /// Sets the parameters to filter on
        /// </summary>
        /// <param name="objParams">Entity types whose custom fields can be filtered on</param>
        public override void SetParameters(params object[] objParams)
        {
            // A null or empty array keeps the current entity types; otherwise the list is
            // replaced. EntityTypeData is kept as is, a bare EntityType is wrapped, and any other
            // argument is ignored.
            if (objParams == null)
            {
                return;
            }

            if (objParams.Length >= 1)
            {
                m_entityTypes.Clear();
                foreach (var param in objParams)
                {
                    if (param is EntityTypeData)
                    {
                        m_entityTypes.Add((EntityTypeData)param);
                    }
                    else if (param is EntityType)
                    {
                        m_entityTypes.Add(new EntityTypeData((EntityType)param));
                    }
                }
            }
        }

        protected override void InitializeValue()
        {
            // The menu is built before restoring, so the control is set up before saved criteria
            // are turned back into items.
            EnsureResourcesInitialized();

            var customFieldCriteria = Value as CustomFieldCriteria;

            // Each saved criterion is converted back into a search item and re-added, which also
            // refills m_criteria. Criteria that cannot be converted are dropped.
            if (customFieldCriteria?.Values != null && Proxy != null)
            {
                foreach (ICustomFieldCriterion item in customFieldCriteria.Values)
                {
                    var customFieldItem = ConversionHelper.ToCustomFieldItem(Workspace, item);
                    if (customFieldItem != null)
                    {
                        AddCustomFieldItem(customFieldItem);
                    }
                }
            }

            // Example: two saved criteria that both convert leave Value as m_criteria with two
            // entries. If none convert, Value becomes null.
            Value = m_criteria.Values.Count > 0 ? m_criteria : null;
        }

        private void AddCustomFieldItem(ICustomField customField)
        {
            // Builds the search item for the chosen field and reuses the shared add path.
            var customFieldItem = CustomFieldItemHelper.CreateCustomFieldSearchItem(Workspace, customField);
            AddCustomFieldItem(customFieldItem);
        }

        private void AddCustomFieldItem(TypedFieldItem customFieldItem)
        {
            if (customFieldItem != null)
            {
                // A field that is already shown is not added again, so picking the same menu entry
                // twice yields one item and one criterion.
                var customFieldList = FilterView.Where(filterView => filterView.GuidValue == customFieldItem.GuidValue);
                if (customFieldList.Count() == 0)
                {
                    m_lstFilterView.Add(customFieldItem);
                    m_criteria.Add(ConversionHelper.ToCriterion(customFieldItem));
                    customFieldItem.ValueChanged += OnCustomFieldItemChanged;
                    customFieldItem.IsValidChanged += OnCustomFieldItemIsValidChanged;
                }
            }

            // The first add makes m_criteria the filter value. This also happens when the item was
            // a duplicate or null.
            if (Value == null)
            {
                Value = m_criteria;
            }

            UpdateValidState();
        }

        private void BuildAddCustomFieldContextMenu(SortedList<ComparableCustomFieldWrapper, ICustomField> sortedCustomField)
        {

            // Save the Menu Items of Entity Names
            var entityMenuItems = new Dictionary<EntityTypeData, MenuItem>();

            var groupMenuItems = new Dictionary<Tuple<ItemsControl, string>, MenuItem>();
            
            var contextMenu = m_filter.GetContextMenu();
            if (contextMenu != null)
            {
                bool createEntityMenu = false;
                // Entity-level submenus are created only when the fields span more than one entity
                // type. Otherwise groups sit directly under the context menu.
                if (sortedCustomField.Select(keyPair => keyPair.Value.EntityType).Distinct().Count() > 1)
                {
                    createEntityMenu = true;
                }

                // Fields are visited in the wrapper's sort order, so groups and entries appear in
                // that order. Example with two entity types: context menu, then entity name, then
                // group name, then field name.
                foreach (var customField in sortedCustomField)
                {
                    // Fields whose value type is not searchable, as judged by IsSearchableType
                    // together with the encryption flag, get no entry.
                    if (IsSearchableType(customField.Value.ValueType, customField.Value.IsEncrypted))
                    {
                        var groupName = customField.Key.CustomField.GroupName;

                        ItemsControl currentMenuItem = contextMenu;

                        if (createEntityMenu && FeatureAvailabilityManager.Instance.IsAvailable(customField.Value.EntityType))
                        {
                            // Need to check if the entity already has a Menu flag in the cashMenu list.
                            if (!entityMenuItems.ContainsKey(new EntityTypeData(customField.Value.EntityType)))
                            {
                                var nameEntity = new EntityTypeData(customField.Value.EntityType).GetName(Proxy);
                                // An entity with an empty name gets no submenu. Its groups and
                                // fields are placed at the current level instead.
                                if (!string.IsNullOrEmpty(nameEntity))
                                {
                                    var menuItem = new MenuItem { Header = nameEntity };
                                    entityMenuItems.Add(new EntityTypeData(customField.Value.EntityType), menuItem);
                                    currentMenuItem.Items.Add(menuItem);
                                    currentMenuItem = menuItem;
                                }
                            }
                            else
                            {
                                currentMenuItem = entityMenuItems[new EntityTypeData(customField.Value.EntityType)];
                            }
                        }

                        // Fields with no group name go directly under the entity submenu or the
                        // context menu.
                        if (!string.IsNullOrEmpty(groupName))
                        {
                            if (FeatureAvailabilityManager.Instance.IsAvailable(customField.Value.EntityType))
                            {
                                // Group submenus are keyed by parent menu and name, so a group
                                // name reused under a second entity type gets its own submenu.
                                var groupKey = Tuple.Create(currentMenuItem, groupName);
                                if (!groupMenuItems.ContainsKey(groupKey))
                                {
                                    var menuItem = new MenuItem { Header = groupName };
                                    groupMenuItems.Add(groupKey, menuItem);
                                    currentMenuItem.Items.Add(menuItem);
                                    currentMenuItem = menuItem;
                                }
                                else
                                {
                                    currentMenuItem = groupMenuItems[groupKey];
                                }
                            }
                        }


                        // Fields whose entity type FeatureAvailabilityManager reports as
                        // unavailable get neither submenus nor an entry.
                        if (FeatureAvailabilityManager.Instance.IsAvailable(customField.Value.EntityType))
                        {
                            CFMenuItem menuItem = new CFMenuItem(customField.Value);
                            menuItem.Click += OnMenuItemAddCustomFieldClick;
                            currentMenuItem.Items.Add(menuItem);
                        }
                    }
                }
            }

            // When there is no menu, or no entry at all was built, the filter reports that it
            // cannot be added.
            if (contextMenu == null || contextMenu.Items == null || contextMenu.Items.Count == 0)
            {
                m_filter.CanAddFilter = false;
            }
        }

        private void EnsureResourcesInitialized()
        {
            if (Proxy != null && !m_isResourcesInitialized)
            {
                // Only fields flagged ShowInReports are collected. They are sorted through the
                // wrapper as they are inserted.
                var sortedCustomField = new SortedList<ComparableCustomFieldWrapper, ICustomField>();
                foreach (var entityType in m_entityTypes)
                {
                    var relatedCustomFields = CustomFieldHelper.GetRelatedCustomFields(Proxy, entityType);
                    foreach (var customField in relatedCustomFields)
                    {
                        if (customField.ShowInReports)
                        {
                            sortedCustomField.Add(new ComparableCustomFieldWrapper(customField), customField);
                        }
                    }
                }
                var contextMenu = m_filter.GetContextMenu();
                // Clearing first stops a rebuild after invalidation from appending to the old
                // entries.
                contextMenu?.Items.Clear();

                BuildAddCustomFieldContextMenu(sortedCustomField);

                // Set only after a build. With no proxy nothing is built, and the next call tries
                // again.
                m_isResourcesInitialized = true;
            }
        }

        /// <summary>
        /// Update filter summary
        /// </summary>
        protected override void UpdateSummary()
        {
            if (m_criteria.Values.Count > 0)
            {
                Summary = m_criteria.GetSummary(Proxy).ToString();
                // The short summary is the text after the first ": ", so "Field: value" gives
                // "value". It replaces ShortSummary only when it is not empty.
                string shortSummary = Summary.Substring(Summary.IndexOf(": ", StringComparison.Ordinal) + 2);

                if (!string.IsNullOrEmpty(shortSummary))
                {
                    ShortSummary = shortSummary;
                }
            }
            else
            {
                // With no criteria, the summary is the localized word followed by the lower-cased
                // title. When there is no title, it is just that word and a space.
                Summary = TLanguage.GetString(5712 /*All*/) + " " + (string.IsNullOrEmpty(Title) ? null : Title.ToLower());
            }
        }

        #endregion
    }
}
