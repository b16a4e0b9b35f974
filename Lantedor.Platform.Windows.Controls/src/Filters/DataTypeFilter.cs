/*
 * Shows a checkable list of data types, sorted by title and built from the correlation manager's
 * registrations, and turns the checked ones into a DataTypeCriteria value. Initialize subscribes
 * to registration changes and builds the list. Each rebuild groups the accessible, enabled
 * registrations by data type into DataTypeItem objects and keeps previously checked ids checked.
 * When an item's check state changes, it raises Modified, which runs RefreshValue and replaces
 * Value with a new criteria holding the checked ids. Registration changes are queued on the
 * Dispatcher before the rebuild, and Dispose detaches the proxy and item handlers.
 */
using Lantedor.Platform.Interfaces.Correlation;
using Lantedor.Platform.Windows.Data;
using Lantedor.Sentinel.Resources;
using Lantedor.Threading;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Lantedor.Platform.Windows.Controls.Filters
{
    /// <summary>
    /// Interaction logic for DataTypeFilter.xaml
    /// </summary>
    public partial class DataTypeFilter
    {
        #region Fields

        private readonly ObservableCollection<DataTypeItem> m_items = new ObservableCollection<DataTypeItem>();
        /// <summary>
        /// Wraps m_items. Sorting lives on this view, so m_items keeps insertion order while the
        /// list control shows items alphabetically by Title.
        /// </summary>
        private readonly ListCollectionView m_view;

        #endregion Fields

        #region Properties

        public ListCollectionView Items
        {
            get { return m_view; }
        }

        #endregion Properties

        #region Constructors/Destructors

        /// <summary>
        /// Initialize a new instance of the <see cref="DataTypeFilter"/> class.
        /// </summary>
        public DataTypeFilter()
        {
            InitializeComponent();
            m_view = new ListCollectionView(m_items);
            m_view.SortDescriptions.Add(new SortDescription(nameof(DataTypeItem.Title), ListSortDirection.Ascending));
            m_lvEnums.ItemsSource = m_view;
        }

        #endregion Constructors/Destructors

        #region Methods

        /// <summary>
        /// Called when the instance is going through post workspace initialization.
        /// </summary>
        /// <param name="workspace">Associated workspace</param>
        public override void Initialize(Epsilon.Common.Interfaces.Workspace.IWorkspace workspace)
        {
            base.Initialize(workspace);
            // The handler is detached again in Dispose, so every Initialize must be paired with a
            // Dispose to avoid a lingering subscription on the proxy.
            Proxy.CorrelationManager.RegistrationsChanged += OnProxyRegistrationsChanged;
            RefreshDataSources();
        }

        /// <summary>
        /// Detaches Modified from every item before clearing, so discarded items can no longer
        /// trigger RefreshValue.
        /// </summary>
        private void ClearItems()
        {
            foreach (var item in m_items)
            {
                item.Modified -= OnItemModified;
            }
            m_items.Clear();
        }

        /// <summary>
        /// Always builds a new criteria with its own list, in m_items order; with nothing checked,
        /// DataTypes is an empty list rather than null.
        /// </summary>
        private DataTypeCriteria GetSelectedItems()
        {
            var criteria = new DataTypeCriteria();
            var checkedItems = new List<Guid>();
            foreach (var item in m_items)
            {
                if (item.IsChecked)
                {
                    checkedItems.Add(item.DataType);
                }
            }
            criteria.DataTypes = checkedItems;
            return criteria;
        }

        /// <summary>
        /// Initializes the value.
        /// </summary>
        protected override void InitializeValue()
        {
            // Only checks items and never unchecks any. Ids with no matching item are ignored.
            // Each newly checked item raises Modified, so RefreshValue can replace Value inside
            // this loop; the loop keeps reading the ids captured here.
            if (Value is DataTypeCriteria criteria)
            {
                var newCriteria = new DataTypeCriteria(criteria);
                if (newCriteria.DataTypes is not null)
                {
                    foreach (var id in newCriteria.DataTypes)
                    {
                        var itemViewModel = m_items.FirstOrDefault(x => x.DataType == id);
                        if (itemViewModel != null)
                        {
                            itemViewModel.IsChecked = true;
                        }
                    }
                }
            }
            IsStateValid = true;
            UpdateSummary();
        }

        /// <summary>
        /// Handles value changed event.
        /// </summary>
        protected override void OnValueChanged()
        {
            base.OnValueChanged();
            UpdateSummary();
        }

        private void RefreshDataSources()
        {
            // The checked ids are captured before ClearItems so the rebuilt items keep the user's
            // selection.
            var selectedIds = m_items.Where(x => x.IsChecked).Select(x => x.DataType).ToHashSet();

            ClearItems();

            // Several registrations of one data type collapse into one item. For example, two
            // enabled, accessible registrations with the same DataType give one DataTypeItem whose
            // Registrations holds both.
            var dataSources = Proxy.CorrelationManager.Registrations
                                                      .Where(reg => Proxy.CorrelationManager.HasAccessToDataType(reg.DataType) && reg.IsEnabled)
                                                      .GroupBy(x => x.DataType);

            foreach (var source in dataSources)
            {
                var item = new DataTypeItem(source.Key, source.ToList());
                // IsChecked is set before Modified is attached, so restoring the selection during
                // a rebuild does not run RefreshValue once per item.
                item.IsChecked = selectedIds.Contains(item.DataType);
                item.Modified += OnItemModified;

                m_items.Add(item);
            }
        }

        /// <summary>
        /// Refreshes the value.
        /// </summary>
        protected override void RefreshValue()
        {
            base.RefreshValue();
            Value = GetSelectedItems();
        }

        /// <summary>
        /// Validates the state.
        /// </summary>
        protected override void ValidateState()
        {
            // Valid only when at least one item is checked, so an empty list is always invalid.
            IsStateValid = m_items.Any(i => i.IsChecked);
        }

        /// <summary>
        /// Only items whose state actually changes raise Modified, so Check all and Check none run
        /// RefreshValue once per changed item.
        /// </summary>
        private void OnButtonCheckAllClick(object sender, System.Windows.RoutedEventArgs e)
        {
            foreach (var item in m_items)
            {
                item.IsChecked = true;
            }
        }

        private void OnButtonCheckNoneClick(object sender, System.Windows.RoutedEventArgs e)
        {
            foreach (var item in m_items)
            {
                item.IsChecked = false;
            }
        }

        private void OnItemModified(object sender, EventArgs e)
        {
            RefreshValue();
        }

        private void OnProxyRegistrationsChanged(object sender, EventArgs e)
        {
            // The rebuild changes m_items, which backs the view shown by the control, so it is
            // queued on the control's Dispatcher rather than run inside this handler.
            Action safeCall = RefreshDataSources;
            Dispatcher.SafeBeginInvoke(safeCall);
        }

        protected override void Dispose(bool disposing)
        {
            // The null check lets Dispose run even when Proxy is not set. This unsubscribe happens
            // whether or not disposing is true.
            if (Proxy is not null)
            {
                Proxy.CorrelationManager.RegistrationsChanged -= OnProxyRegistrationsChanged;
            }

            if (disposing)
            {
                ClearItems();
            }

            base.Dispose(disposing);
        }

        #endregion Methods
    }

    /// <summary>
    /// Helper class for handling the data type filter items.
    /// </summary>
    public sealed class DataTypeItem : DependencyObject
    {
        #region Properties

        /// <summary>
        /// Is IsChecked dependency property.
        /// </summary>
        public static readonly DependencyProperty IsCheckedProperty = DependencyProperty.Register(nameof(IsChecked), typeof(bool), typeof(DataTypeItem),
            new PropertyMetadata(false, OnPropertyIsCheckedChanged));

        /// <summary>
        /// Identifies the group. Registrations holds every registration sharing this data type.
        /// </summary>
        public Guid DataType { get; }

        /// <summary>
        /// Verifies if item is checked.
        /// </summary>
        public bool IsChecked
        {
            get => (bool)GetValue(IsCheckedProperty);
            set => SetValue(IsCheckedProperty, value);
        }

        public IList<IDataSourceRegistration> Registrations { get; }

        public string Title { get; }

        #endregion Properties

        #region Events

        public event EventHandler Modified;

        #endregion Events

        #region Constructors/Destructors

        public DataTypeItem(Guid dataType, IList<IDataSourceRegistration> registrations)
        {
            DataType = dataType;
            Registrations = registrations;
            // Title comes from the first registration's DataTypeName. It is null when the list is
            // null or empty.
            Title = registrations?.FirstOrDefault()?.DataTypeName;
        }

        #endregion Constructors/Destructors

        #region Methods

        private void OnModified()
        {
            Modified?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// WPF calls this only when the stored IsChecked value actually changes, and the change is
        /// turned into the item's Modified event.
        /// </summary>
        private static void OnPropertyIsCheckedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as DataTypeItem)?.OnModified();
        }

        #endregion Methods
    }
}
