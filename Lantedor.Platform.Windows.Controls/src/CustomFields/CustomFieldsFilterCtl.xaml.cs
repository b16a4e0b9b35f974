/*
 * Lets the user build custom-field filter criteria for one entity type. Initialize loads the
 * entity type's custom fields from the workspace proxy and keeps those shown in reports. It sorts
 * them and builds the add-filter context menu, using one submenu per group name and listing only
 * searchable, unencrypted types. Choosing a menu entry adds a search row, a criterion and a
 * display string, then collapses that entry; deleting the row reverses this. The criteria, display
 * values, filter view and menu list are kept in step, and CanAddFields is recomputed after each
 * change. Initialize must run before Criteria is set, because InitializeValue does nothing without
 * a workspace proxy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using Lantedor.Platform.Windows.Controls.Filters;
using Lantedor.Platform.Windows.Controls.TypedFields.TypedFieldItems;

namespace Lantedor.Platform.Windows.Controls.CustomFields
{
    using System.Collections.ObjectModel;
    using System.Windows;
    using Lantedor.Epsilon.Common.Interfaces.Workspace;
    using Lantedor.Platform.Common.Core.TypedFields;
    using static Lantedor.Platform.Windows.Controls.Filters.CustomFieldFilter;
    using Lantedor.Sentinel.Common.Interfaces.CustomFields;
    using Lantedor.Sentinel.Resources;
    using Lantedor.Synergis.Common.Enumerations;
    using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

    /// <summary>
    /// Interaction logic for CustomFieldsFilterCtl.xaml
    /// </summary>
    public partial class CustomFieldsFilterCtl : UserControl
    {
        #region Public properties

        /// <summary>
        /// Criteria associated with the control
        /// </summary>
        public CustomFieldCriteria Criteria
        {
            get
            {
                return m_criteria;
            }
            set
            {
                // The assigned object is not kept. Each of its criteria that converts to an item
                // is added to the control's own collection. The getter therefore returns a
                // different instance, and fields already in the view are skipped.
                InitializeValue(value);
            }
        }

        /// <summary>
        /// Gets the display values of the custom fields.
        /// </summary>
        /// <value>
        /// The display values.
        /// </value>
        public IDictionary<string, string> DisplayValues
        {
            get
            {
                // Keyed by field name. A value criterion maps to its value converted to a string;
                // any other criterion, or a binary field, maps to a localized resource string.
                return m_displayValues;
            }
        }

        /// <summary>
        /// Gets the filter view.
        /// </summary>
        /// <value>
        /// The filter view.
        /// </value>
        public IEnumerable<TypedFieldItem> FilterView
        {
            get { return m_lstFilterView; }
        }

        #endregion

        #region Internal properties

        /// <summary>
        /// Defaults to false. It becomes true while at least one add-filter menu entry is still
        /// visible.
        /// </summary>
        internal static readonly DependencyProperty CanAddFieldsProperty =
            DependencyProperty.Register("CanAddFields",
                                        typeof(bool),
                                        typeof(CustomFieldsFilterCtl),
                                        new PropertyMetadata(false));

        internal bool CanAddFields
        {
            get { return (bool)GetValue(CanAddFieldsProperty); }
            set { SetValue(CanAddFieldsProperty, value); }
        }

        #endregion

        #region Class members

        /// <summary>
        /// The same instance is used for the control's whole lifetime. It holds one criterion per
        /// row of the filter view, stored under the field's guid.
        /// </summary>
        private readonly CustomFieldCriteria m_criteria = new CustomFieldCriteria();
        private readonly IDictionary<string, string> m_displayValues = new Dictionary<string, string>();
        private readonly ObservableCollection<TypedFieldItem> m_lstFilterView = new ObservableCollection<TypedFieldItem>();
        /// <summary>
        /// Holds every entry created for the add-filter menu. It is searched by field name to hide
        /// or show an entry, and by visibility to compute CanAddFields.
        /// </summary>
        private readonly IList<CFMenuItem> m_menusList = new List<CFMenuItem>();

        private IList<ICustomField> m_colCustomFields = new List<ICustomField>();
        private EntityTypeData m_eEntityType;
        private IWorkspace m_workspace;

        #endregion

        #region CFMenuItem class

        private sealed class CFMenuItem : MenuItem
        {
            public ICustomField CustomField
            {
                get;
                private set;
            }

            /// <summary>
            /// Runs once, before the first CFMenuItem is created. It registers an implicit style
            /// keyed by this type and based on the application's PianoGlassMenuItem style. Any
            /// exception is ignored, for example a missing application or a key that is already
            /// registered, so entries then keep their default style.
            /// </summary>
            static CFMenuItem()
            {
                try
                {
                    if (Application.Current.Resources["PianoGlassMenuItem"] is Style style)
                    {
                        var pyStyle = new Style(typeof(CFMenuItem), style);
                        Application.Current.Resources.Add(typeof(CFMenuItem), pyStyle);
                    }
                }
                catch { }
            }

            public CFMenuItem(ICustomField cf)
            {
                if (cf == null)
                {
                    throw new System.ArgumentNullException();
                }

                CustomField = cf;
                // The header is the field name, which is also the key used later to find this
                // entry again.
                this.Header = cf.FieldName;
            }
        }
        #endregion

        #region Constructors

        /// <summary>
        /// Creates the custom fields filter control
        /// </summary>
        public CustomFieldsFilterCtl()
        {
            InitializeComponent();
        }

        #endregion

        #region Public / Internal methods

        /// <summary>
        /// Release resources
        /// </summary>
        public void Dispose()
        {
            // Handlers are detached before the rows are cleared, so the items no longer call back
            // into this control. Criteria and display values are left as they are.
            if (m_lstFilterView != null)
            {
                foreach (TypedFieldItem item in m_lstFilterView)
                {
                    item.ValueChanged -= OnCustomFieldItemChanged;
                    item.IsValidChanged -= OnCustomFieldItemIsValidChanged;
                }

                m_lstFilterView.Clear();
            }
        }

        /// <summary>
        /// Initializes the control for the given workspace and entity type
        /// </summary>
        /// <param name="workspace">The workspace</param>
        /// <param name="type">The entity type whose custom fields can be filtered</param>
        public void Initialize(IWorkspace workspace, EntityTypeData type)
        {
            m_workspace = workspace;
            m_eEntityType = type;
            // Menu entries are appended to the existing context menu and list on every call.
            InitializeResources();
        }
        #endregion

        #region Event Handling Methods

        private void OnButtonAddFilterClick(object sender, RoutedEventArgs e)
        {
            var menu = m_buttonAddFilter.Resources["m_menuAddFilter"] as ContextMenu;

            if (menu != null)
            {
                // ensure the placement is set in the right location, since at the source, there was no tree context initially
                menu.PlacementTarget = m_buttonAddFilter;
                // Opens the menu directly below the add button.
                menu.Placement = System.Windows.Controls.Primitives.PlacementMode.Bottom;
                menu.IsOpen = true;
            }
        }

        private void OnCommandDeleteRow(object sender, ExecutedRoutedEventArgs e)
        {
            // The command parameter is the row's item. Any other parameter type is ignored.
            var item = e.Parameter as TypedFieldItem;

            if (item != null)
            {
                RemoveCustomFieldItem(item);
            }
        }

        private void OnCustomFieldItemChanged(object sender, Lantedor.Platform.Windows.Controls.TypedFields.TypedFieldItems.TypedFieldEventArgs source)
        {
            if (source != null && source.Value != null)
            {
                // The item's current value is converted once to read the criterion type for the
                // display string. The stored criterion below is a separate conversion.
                ICustomFieldCriterion customField = ConversionHelper.ToCriterion(source.Value);
                Guid key = source.Value.GuidValue;

                // Replaces the earlier criterion for this field guid, so each field keeps only one
                // criterion.
                m_criteria[key] = ConversionHelper.ToCriterion(source.Value);

                if (customField.CriterionType == CriterionType.Value)
                {
                    object display = ((ValueCriterion)customField).Value.Value;
                    // Unlike AddCustomFieldItem, this path does not treat binary fields
                    // separately.
                    m_displayValues[source.Value.Name] = TypedFieldHelper.ConvertValueToString(m_workspace.Proxy, display, source.Value.Type);
                }
                else
                {
                    m_displayValues[source.Value.Name] = TLanguage.GetString(3593);
                }
            }
        }

        /// <summary>
        /// Does nothing. It is attached and detached in pairs with ValueChanged.
        /// </summary>
        private void OnCustomFieldItemIsValidChanged(object sender, Lantedor.Platform.Windows.Controls.TypedFields.TypedFieldItems.TypedFieldEventArgs source)
        {
        }

        private void OnMenuItemAddCustomFieldClick(object sender, RoutedEventArgs e)
        {
            var cfMenu = e.Source as CFMenuItem;

            if (cfMenu != null)
            {
                //Add custom field search item in view
                AddCustomFieldItem(cfMenu.CustomField, cfMenu.CustomField.DefaultValue);
            }
        }
        #endregion

        private void AddCustomFieldItem(TypedFieldItem customFieldItem, object value)
        {
            if (customFieldItem != null)
            {
                // A field is added only once, matched by guid. If it is already present, nothing
                // is added, but CanAddFields is still recomputed.
                IEnumerable<TypedFieldItem> items = FilterView.Where(filterView => filterView.GuidValue == customFieldItem.GuidValue);
                if (items.Count() == 0)
                {
                    // The criterion is built from the item's current value.
                    CustomFieldCriterionBase condition = ConversionHelper.ToCriterion(customFieldItem);
                    m_lstFilterView.Add(customFieldItem);
                    m_criteria.Add(condition);

                    // Binary fields and criteria that are not value criteria get the fixed
                    // resource string instead of a converted value.
                    if (condition.CriterionType == CriterionType.Value &&
                        customFieldItem.Type != CustomFieldType.BinaryData)
                    {
                        m_displayValues[customFieldItem.Name] =
                            TypedFieldHelper.ConvertValueToString(m_workspace.Proxy, value, customFieldItem.Type);
                    }
                    else
                    {
                        m_displayValues[customFieldItem.Name] =
                            TLanguage.GetString(3593);
                    }

                    customFieldItem.ValueChanged += OnCustomFieldItemChanged;
                    customFieldItem.IsValidChanged += OnCustomFieldItemIsValidChanged;

                    // The menu entry is matched to the row by field name and collapsed, so the
                    // same field cannot be picked from the menu again.
                    var cf = m_menusList.FirstOrDefault(m => m.CustomField.FieldName == customFieldItem.Name);

                    if (cf != null)
                    {
                        cf.Visibility = Visibility.Collapsed;
                    }
                }

                // For example, with three menu entries all added as rows, none is visible and
                // CanAddFields becomes false.
                CanAddFields = m_menusList.FirstOrDefault(m => m.Visibility == Visibility.Visible) != null;
            }

        }

        private void AddCustomFieldItem(ICustomField customField, object value)
        {
            // The helper creates a new search item bound to the workspace for this field.
            TypedFieldItem customFieldItem = CustomFieldItemHelper.CreateCustomFieldSearchItem(m_workspace, customField);
            AddCustomFieldItem(customFieldItem, value);
        }

        private void BuildAddCustomFieldContextMenu(SortedList<ComparableCustomFieldWrapper, ICustomField> sortedCustomField)
        {
            // Maps each group name to its submenu, so fields sharing a group share one submenu.
            // The submenu is inserted where that group's first field appears in sorted order.
            var groupMenuItems = new Dictionary<string, MenuItem>();
            var menu = m_buttonAddFilter.Resources["m_menuAddFilter"] as ContextMenu;

            if (menu != null)
            {
                foreach (var customField in sortedCustomField)
                {
                    // Type and encryption decide whether a field can be searched. Fields that
                    // cannot be searched get no menu entry at all.
                    if (IsSearchableType(customField.Value.ValueType, customField.Value.IsEncrypted))
                    {
                        var groupName = customField.Key.CustomField.GroupName;

                        ItemsControl parentMenu = menu;

                        // Don't create a submenu if the group name is empty
                        if (!string.IsNullOrEmpty(groupName))
                        {
                            if (!groupMenuItems.ContainsKey(groupName))
                            {
                                MenuItem subMenu = new MenuItem { Header = groupName };
                                groupMenuItems.Add(groupName, subMenu);
                                menu.Items.Add(subMenu);

                                parentMenu = subMenu;
                            }
                            else
                            {
                                parentMenu = groupMenuItems[groupName];
                            }
                        }

                        CFMenuItem mi = new CFMenuItem(customField.Value);
                        mi.Click += OnMenuItemAddCustomFieldClick;
                        parentMenu.Items.Add(mi);
                        m_menusList.Add(mi);
                    }
                }
            }

            // If no entries were added, or the menu resource is missing, the add button is
            // disabled.
            if (menu == null || menu.Items == null || menu.Items.Count == 0)
            {
                m_buttonAddFilter.IsEnabled = false;
            }
        }

        private void InitializeResources()
        {
            if (m_workspace != null && m_workspace.Proxy != null)
            {
                m_colCustomFields = m_workspace.Proxy.GetRelatedCustomFields(m_eEntityType, true);

                SortedList<ComparableCustomFieldWrapper, ICustomField> sortedCustomField = new System.Collections.Generic.SortedList<ComparableCustomFieldWrapper, ICustomField>();

                foreach (var customField in m_colCustomFields)
                {
                    if (customField.ShowInReports)
                    {
                        // SortedList.Add throws an ArgumentException if the wrapper reports two
                        // fields as equal keys.
                        sortedCustomField.Add(new ComparableCustomFieldWrapper(customField), customField);
                    }
                }

                BuildAddCustomFieldContextMenu(sortedCustomField);
                // Entries start visible, so this is true whenever at least one searchable field
                // was found.
                CanAddFields = m_menusList.FirstOrDefault(m => m.Visibility == Visibility.Visible) != null;
            }
        }

        private void InitializeValue(CustomFieldCriteria criteria)
        {
            // Does nothing unless Initialize has supplied a workspace with a proxy. Criteria that
            // cannot be converted to an item are skipped.
            if (criteria != null && criteria.Values != null && m_workspace != null && m_workspace.Proxy != null)
            {
                foreach (ICustomFieldCriterion condition in criteria.Values)
                {
                    TypedFieldItem customfieldItem = ConversionHelper.ToCustomFieldItem(m_workspace, condition);
                    if (customfieldItem != null)
                    {
                        var valueCriterion = condition as ValueCriterion;
                        // Only value criteria pass their inner value for display. Other criteria
                        // pass null and get the fixed resource string.
                        AddCustomFieldItem(customfieldItem, valueCriterion != null ? valueCriterion.Value.Value : null);
                    }
                }
            }
        }

        private void RemoveCustomFieldItem(TypedFieldItem fieldItem)
        {
            if (fieldItem != null)
            {
                // Searches the criteria by the row's field guid, and only the first match is
                // removed.
                var items = m_criteria.Values.Where(filterView => filterView.CustomFieldGuid == fieldItem.GuidValue);

                // If no criterion matches, the row, its handlers and its menu entry are left
                // unchanged. The display value is still removed below.
                if (items.Count() >= 1)
                {
                    fieldItem.ValueChanged -= OnCustomFieldItemChanged;
                    fieldItem.IsValidChanged -= OnCustomFieldItemIsValidChanged;
                    m_criteria.Remove(items.ElementAt(0));
                    m_lstFilterView.Remove(fieldItem);

                    var cf = m_menusList.FirstOrDefault(m => m.CustomField.FieldName == fieldItem.Name);

                    if (cf != null)
                    {
                        // Makes the field available in the add menu again.
                        cf.Visibility = Visibility.Visible;
                    }
                }

                if (m_displayValues.ContainsKey(fieldItem.Name))
                {
                    m_displayValues.Remove(fieldItem.Name);
                }

                CanAddFields = m_menusList.FirstOrDefault(m => m.Visibility == Visibility.Visible) != null;
            }
        }

        /// <summary>
        /// Only the six listed types are searchable, and only when the field is not encrypted.
        /// Every other type, such as BinaryData, returns false.
        /// </summary>
        private static bool IsSearchableType(CustomFieldType type, bool isEncrypted = false)
        {
            // Encrypted fields are never searchable

            switch (type)
            {
                case CustomFieldType.String:
                case CustomFieldType.MultilineString:
                case CustomFieldType.Bool:
                case CustomFieldType.Int:
                case CustomFieldType.Double:
                case CustomFieldType.DateTime:
                    return !isEncrypted;
                default:
                    return false;
            }
        }
    }

    /// <summary>
    /// Maps an integer count to a visibility. A count of zero gives Visible. Any other count, or
    /// any value that is not an int, gives TargetVisibility, which is Hidden unless set. For
    /// example, 0 gives Visible and 3 gives Hidden.
    /// </summary>
    internal sealed class CountToVisibilityConverter : System.Windows.Data.IValueConverter
    {
        public System.Windows.Visibility TargetVisibility { get; set; }
        public CountToVisibilityConverter()
        {
            TargetVisibility = System.Windows.Visibility.Hidden;
        }

        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            System.Windows.Visibility visibility = TargetVisibility;

            if ((value is int) && ((int)value == 0)) { visibility = System.Windows.Visibility.Visible; }

            return visibility;
        }

        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // One-way only: converting back always throws.
            throw new System.NotSupportedException();
        }
    }
}
