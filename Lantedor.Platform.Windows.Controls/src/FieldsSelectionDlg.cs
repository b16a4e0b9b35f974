using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using Lantedor.Platform.Interfaces.Correlation;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Interfaces.Reporting;
using Lantedor.Synergis.Windows.Data.Fields;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Windows.Data.Comparers;

namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// Interaction logic for FieldsSelectionDlg.xaml.
    /// </summary>
    public partial class FieldsSelectionDlg : WorkspaceWindow
    {
        private readonly ObservableCollection<IField> m_fields = new ObservableCollection<IField>();
        private readonly ObservableCollection<IField> m_selectedFields = new ObservableCollection<IField>();
        private readonly ICollectionView m_view;
        private readonly ICollectionView m_viewSelectedFields;
        /// <summary>
        /// The key is private, but the public setter of AllowEmptySelection uses it. A change
        /// reruns Validate, so the OK button follows the new rule.
        /// </summary>
        private static readonly DependencyPropertyKey AllowEmptySelectionPropertyKey = DependencyProperty.RegisterReadOnly(
          "AllowEmptySelection", typeof(bool), typeof(FieldsSelectionDlg), new PropertyMetadata(false, OnAllowEmptySelectionPropertyChanged));
        private static readonly DependencyPropertyKey CanAddPropertyKey = DependencyProperty.RegisterReadOnly(
          "CanAdd", typeof(bool), typeof(FieldsSelectionDlg), new PropertyMetadata(false));
        private static readonly DependencyPropertyKey CanMoveDownPropertyKey = DependencyProperty.RegisterReadOnly(
          "CanMoveDown", typeof(bool), typeof(FieldsSelectionDlg), new PropertyMetadata(false));
        private static readonly DependencyPropertyKey CanMoveUpPropertyKey = DependencyProperty.RegisterReadOnly(
          "CanMoveUp", typeof(bool), typeof(FieldsSelectionDlg), new PropertyMetadata(false));
        private static readonly DependencyPropertyKey CanRemovePropertyKey = DependencyProperty.RegisterReadOnly(
          "CanRemove", typeof(bool), typeof(FieldsSelectionDlg), new PropertyMetadata(false));
        /// <summary>
        /// IsValid defaults to false until Validate first runs. That happens when the selected
        /// collection changes or when AllowEmptySelection changes.
        /// </summary>
        public static readonly DependencyProperty IsValidProperty = DependencyProperty.Register(
          "IsValid", typeof(bool), typeof(FieldsSelectionDlg));

        /// <summary>
        /// Gets or sets a value indicating whether an empty selection is allowed.
        /// </summary>
        public bool AllowEmptySelection
        {
            get
            {
                return (bool)GetValue(AllowEmptySelectionPropertyKey.DependencyProperty);
            }
            set
            {
                SetValue(AllowEmptySelectionPropertyKey, value);
            }
        }

        /// <summary>
        /// Gets a value indicating whether an available field is selected.
        /// </summary>
        public bool CanAdd
        {
            get
            {
                return (bool)GetValue(CanAddPropertyKey.DependencyProperty);
            }
            private set
            {
                SetValue(CanAddPropertyKey, value);
            }
        }

        /// <summary>
        /// Gets a value indicating whether a selected field can be moved down.
        /// </summary>
        public bool CanMoveDown
        {
            get
            {
                return (bool)GetValue(CanMoveDownPropertyKey.DependencyProperty);
            }
            private set
            {
                SetValue(CanMoveDownPropertyKey, value);
            }
        }

        /// <summary>
        /// Gets a value indicating whether a selected field can be moved up.
        /// </summary>
        public bool CanMoveUp
        {
            get
            {
                return (bool)GetValue(CanMoveUpPropertyKey.DependencyProperty);
            }
            private set
            {
                SetValue(CanMoveUpPropertyKey, value);
            }
        }

        /// <summary>
        /// Gets a value indicating whether a selected field is selected.
        /// </summary>
        public bool CanRemove
        {
            get
            {
                return (bool)GetValue(CanRemovePropertyKey.DependencyProperty);
            }
            private set
            {
                SetValue(CanRemovePropertyKey, value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the selected fields are valid.
        /// </summary>
        public bool IsValid
        {
            get
            {
                return (bool)GetValue(IsValidProperty);
            }
            set
            {
                SetValue(IsValidProperty, value);
            }
        }

        /// <summary>
        /// Gets the selected fields.
        /// </summary>
        public IList<IField> SelectedFields
        {
            get
            {
                // Callers get a read-only wrapper over the live collection, not a copy.
                return new ReadOnlyCollection<IField>(m_selectedFields);
            }
        }

        public FieldsSelectionDlg()
        {
            // Default views are used for both collections, so sorting, filtering and Refresh act
            // on what the two ListBoxes show.
            m_view = CollectionViewSource.GetDefaultView(m_fields);
            m_view.SortDescriptions.Add(new SortDescription("Title", ListSortDirection.Ascending));
            m_view.Filter = FilterField;
            // The selected view has no sort description, so it keeps the user's order from
            // m_selectedFields.
            m_viewSelectedFields = CollectionViewSource.GetDefaultView(m_selectedFields);
            m_viewSelectedFields.Filter = FilterField;
            InitializeComponent();
            m_lvAvailableFields.ItemsSource = m_view;
            m_lvSelectedFields.ItemsSource = m_viewSelectedFields;
            // The handler is attached before Initialize runs, so each field Initialize puts in
            // m_selectedFields is marked visible and taken out of m_fields. A field therefore sits
            // in only one of the two lists.
            m_selectedFields.CollectionChanged += OnSelectedFieldsCollectionChanged;

            // The dialog mirrors its layout for right-to-left cultures.
            FlowDirection = TLanguage.CultureFlowDirection;
        }

        protected override void Dispose(bool disposing)
        {
            // This detaches the handler that Dispose would otherwise leave on the collection.
            m_selectedFields.CollectionChanged -= OnSelectedFieldsCollectionChanged;
            base.Dispose(disposing);
        }

        /// <summary>
        /// Initializes the dialog box using an available fields list.
        /// </summary>
        /// <param name="workspace">Current workspace.</param>
        /// <param name="fields">The list of available fields.</param>
        public void Initialize(IWorkspace workspace, IList<IField> fields)
        {
            Initialize(workspace);

            foreach (var field in fields)
            {
                // The dialog works on clones, so the IsVisible and Icon changes made here stay off
                // the caller's field objects. The caller gets the chosen clones back through
                // SelectedFields.
                var clonedField = (IField)field.Clone();

                m_fields.Add(clonedField);

                // A shared field with more than one owner has its icon cleared on the clone. A
                // field with a single owner keeps its icon.
                if (clonedField is SharedField sharedField && sharedField.Owners.Count() > 1)
                {
                    sharedField.Icon = null;
                }

                // Visible fields start in the selected list in the order they are given. The
                // available list is sorted by Title through its view.
                if (clonedField.IsVisible)
                {
                    m_selectedFields.Add(clonedField);
                }
            }
        }

        /// <summary>
        /// Initializes the dialog box using an available fields list.
        /// </summary>
        /// <param name="workspace">Current workspace.</param>
        /// <param name="fields">The list of available fields.</param>
        /// <param name="excludedFields">The list of excluded fields.</param>
        public void Initialize(IWorkspace workspace, IList<IField> fields, IList<string> excludedFields)
        {
            // A null excludedFields keeps every field. Otherwise fields are matched by Name, and
            // every match is left out of both lists.
            IList<IField> fieldsToShow = new List<IField>();
            foreach (var field in fields)
            {
                if (excludedFields == null || !excludedFields.Contains(field.Name))
                {
                    fieldsToShow.Add(field);
                }
            }

            Initialize(workspace, fieldsToShow);
        }

        private static void OnAllowEmptySelectionPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is FieldsSelectionDlg dlg)
            {
                dlg.OnAllowEmptySelectionChanged();
            }
        }

        private void OnAllowEmptySelectionChanged()
        {
            Validate();
        }

        private void OnButtonAddClick(object sender, RoutedEventArgs e)
        {
            // SelectedItems is copied first. Each Add removes the field from m_fields, which
            // changes the available ListBox's SelectedItems while the loop runs.
            var selectedFields = new List<IField>(m_lvAvailableFields.SelectedItems.Cast<IField>());

            foreach (var field in selectedFields)
            {
                m_selectedFields.Add(field);
            }

            // Clearing the selection raises SelectionChanged, which recomputes CanAdd and the
            // other button states.
            m_lvAvailableFields.SelectedItems.Clear();
        }

        private void OnButtonMoveDownClick(object sender, RoutedEventArgs e)
        {
            MoveSelectedField(1);
        }

        private void OnButtonMoveUpClick(object sender, RoutedEventArgs e)
        {
            MoveSelectedField(-1);
        }

        /// <summary>
        /// Setting DialogResult tells the caller the choice was accepted. SelectedFields stays
        /// readable after Close.
        /// </summary>
        private void OnButtonOKClick(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            Close();
        }

        private void OnButtonRemoveClick(object sender, RoutedEventArgs e)
        {
            // SelectedItems is copied first, because each Remove changes that same selection
            // during the loop.
            var selectedFields = new List<IField>(m_lvSelectedFields.SelectedItems.Cast<IField>());

            foreach (var field in selectedFields)
            {
                m_selectedFields.Remove(field);
            }

            m_lvSelectedFields.SelectedItems.Clear();
        }

        private void OnFieldAddDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // This does the same as the Add button: the copied selection is moved, not only the
            // item that was double-clicked.
            var selectedFields = new List<IField>(m_lvAvailableFields.SelectedItems.Cast<IField>());

            foreach (var field in selectedFields)
            {
                m_selectedFields.Add(field);
            }

            m_lvAvailableFields.SelectedItems.Clear();
        }

        private void OnFieldRemoveDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // This does the same as the Remove button: every selected item is moved back, not only
            // the double-clicked one.
            var selectedFields = new List<IField>(m_lvSelectedFields.SelectedItems.Cast<IField>());

            foreach (var field in selectedFields)
            {
                m_selectedFields.Remove(field);
            }

            m_lvSelectedFields.SelectedItems.Clear();
        }

        private void OnListFieldsSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            UpdateButtons();
        }

        /// <summary>
        /// This keeps the two collections disjoint and keeps IsVisible matching the list a field is
        /// in. Move and other actions skip both branches and only revalidate.
        /// </summary>
        private void OnSelectedFieldsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    foreach (IField field in e.NewItems)
                    {
                        field.IsVisible = true;
                        // A field removed here drops out of the available ListBox, which also
                        // drops it from that ListBox's selection.
                        m_fields.Remove(field);
                    }

                    break;

                case NotifyCollectionChangedAction.Remove:
                    foreach (IField field in e.OldItems)
                    {
                        field.IsVisible = false;
                        // A field added back to m_fields takes its place in the Title-sorted
                        // available view, not at its old position.
                        m_fields.Add(field);
                    }

                    break;
            }

            Validate();
        }

        /// <summary>
        /// Both views share this filter. Items that are not Field, are not displayable, or fail
        /// VerifyPrivileges stay in the collections but never appear in either list.
        /// </summary>
        private bool FilterField(object obj)
        {
            var field = obj as Field;
            // Proxy is the workspace proxy taken in when the dialog is initialized; privileges are
            // checked for each item the view filters.
            return field != null && field.IsDisplayable && field.VerifyPrivileges(Proxy);
        }

        /// <summary>
        /// direction is +1 for down and -1 for up. The move applies only when exactly one item is
        /// selected. For example, moving up from index 0 gives toIndex -1 and nothing happens.
        /// </summary>
        private void MoveSelectedField(int direction)
        {
            if (m_lvSelectedFields.SelectedItems.Count == 1)
            {
                var field = m_lvSelectedFields.SelectedItems[0] as IField;
                // The index comes from m_selectedFields itself, so this order is the one
                // SelectedFields returns.
                int fromIndex = m_selectedFields.IndexOf(field);
                int toIndex = fromIndex + direction;
                if (toIndex >= 0 && toIndex < m_selectedFields.Count)
                {
                    // The selected item is stored and reapplied after the move, so the moved field
                    // stays selected and scrolled into view.
                    var nextSelectedItem = m_lvSelectedFields.SelectedItem;
                    m_selectedFields.Move(fromIndex, toIndex);
                    m_lvSelectedFields.SelectedItem = nextSelectedItem;
                    m_viewSelectedFields.Refresh();
                    m_lvSelectedFields.ScrollIntoView(nextSelectedItem);

                    // The move changes the item's position, so the up and down buttons must be
                    // updated again.
                    UpdateButtons();
                }
            }
        }

        private void UpdateButtons()
        {
            CanAdd = m_lvAvailableFields.SelectedItems.Count > 0;
            CanRemove = m_lvSelectedFields.SelectedItems.Count > 0;
            // Moving works on one field at a time, so a selection of several items disables both
            // up and down.
            if (m_lvSelectedFields.SelectedItems.Count > 1)
            {
                CanMoveUp = CanMoveDown = false;
            }
            else
            {
                var selectedIndex = m_lvSelectedFields.SelectedIndex;
                CanMoveUp = selectedIndex > 0;
                // With one item among three selected fields, index 2 gives CanMoveDown false and
                // CanMoveUp true. When nothing is selected, SelectedIndex is -1 and both are
                // false.
                CanMoveDown = selectedIndex >= 0 && selectedIndex < m_selectedFields.Count - 1;
            }
        }

        private void Validate()
        {
            // Added fields are marked visible by the collection handler, so any selection that is
            // not empty passes. An empty selection passes only when AllowEmptySelection is true.
            IsValid = AllowEmptySelection || m_selectedFields.Any(f => f.IsVisible);
        }
    }

    /// <summary>
    /// Chooses the data template based on the field type.
    /// </summary>
    internal sealed class FieldsDataTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// Gets or sets the <seealso cref="CustomFieldField"/> template.
        /// </summary>
        public DataTemplate CustomFieldTemplate { get; set; }

        /// <summary>
        /// Gets or sets the default field template.
        /// </summary>
        public DataTemplate DefaultTemplate { get; set; }

        /// <summary>
        /// Gets or sets the <seealso cref="MetadataField"/> template.
        /// </summary>
        public DataTemplate MetadataTemplate { get; set; }

        /// <summary>
        /// Gets or sets the <seealso cref="SharedField"/> template.
        /// </summary>
        public DataTemplate SharedFieldTemplate { get; set; }

        /// <summary>
        /// Gets the <see cref="DataTemplate"/> to use, based on the given item.
        /// </summary>
        /// <param name="item">The content being templated.</param>
        /// <param name="container">The element to which the template will be applied.</param>
        /// <returns>The appropriate datatemplate.</returns>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // The checks run in order, so an item matching more than one field type gets the first
            // matching template.
            if (item is SharedField)
            {
                return SharedFieldTemplate;
            }

            if (item is CustomFieldField)
            {
                return CustomFieldTemplate;
            }

            if (item is MetadataField)
            {
                return MetadataTemplate;
            }

            return DefaultTemplate;
        }
    }

    /// <summary>
    /// Converter used to convert TextAlignment or FlowDirection to an icon in the add / remove fields button of a column picker.
    /// </summary>
    [ValueConversion(typeof(TextAlignment), typeof(ImageSource))]
    internal sealed class RightToLeftButtonConverter : Lantedor.Windows.Data.Converters.OneWayValueConverter
    {
        /// <summary>
        /// Convert a TextAlignment to an image.
        /// </summary>
        /// <param name="value">The passed value.</param>
        /// <param name="targetType">The type of the binding target property.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>A converted value. If the method returns null, the valid null value is used.</returns>
        public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is TextAlignment alignment)
            {
                // Under right-to-left flow the two alignments swap icons, so the arrow still
                // points toward the correct list.
                if (TLanguage.CultureFlowDirection == FlowDirection.RightToLeft)
                {
                    if (alignment == TextAlignment.Right)
                    {
                        return Lantedor.Sentinel.Resources.ImageProvider.GetImageSource(Lantedor.Sentinel.Common.Enumerations.Images.SmallImage.SettingsUp);
                    }
                    else if (alignment == TextAlignment.Left)
                    {
                        return Lantedor.Sentinel.Resources.ImageProvider.GetImageSource(Lantedor.Sentinel.Common.Enumerations.Images.SmallImage.SettingsDown);
                    }
                }
                else
                {
                    if (alignment == TextAlignment.Right)
                    {
                        return Lantedor.Sentinel.Resources.ImageProvider.GetImageSource(Lantedor.Sentinel.Common.Enumerations.Images.SmallImage.SettingsDown);
                    }
                    else if (alignment == TextAlignment.Left)
                    {
                        return Lantedor.Sentinel.Resources.ImageProvider.GetImageSource(Lantedor.Sentinel.Common.Enumerations.Images.SmallImage.SettingsUp);
                    }
                }
            }

            // Any other alignment or value type returns UnsetValue, so the binding falls back to
            // its default.
            return DependencyProperty.UnsetValue;
        }
    }
    #region Comparer
    /// <summary>
    /// This class is used to sort the items in the entity browser
    /// It compares the pathHierarchy between each item
    /// If a folder has the same hierarchy of another item that is not a folder , itshows folder first
    /// </summary>
    public class EntityBrowserItemComparer : IComparer
    {
        /// <summary>
        /// Natural comparison orders numbered path segments by their numeric value, so "Item2"
        /// sorts before "Item10".
        /// </summary>
        private readonly NaturalStringComparer m_naturalStringComparer = new NaturalStringComparer();

        /// <summary>
        /// Compares the Path Hierarchy to sort the items
        /// </summary>
        /// <param name="x">First Object to compare</param>
        /// <param name="y">Second Object to compare</param>
        /// <returns>0 if equal, negative if the first argument is less than the second otherwise positive</returns>
        public int Compare(object x, object y)
        {
            // If either argument is not a BrowserItem, the method returns 0, so such items compare
            // as equal.
            return x is BrowserItem && y is BrowserItem ? Compare((BrowserItem)x, (BrowserItem)y) : 0;
        }

        /// <summary>
        /// Compares the Path Hierarchy to sort the items
        /// </summary>
        /// <param name="x">First Object to compare</param>
        /// <param name="y">Second Object to compare</param>
        /// <returns>0 if equal, negative if the first argument is less than the second otherwise positive</returns>
        protected virtual int Compare(BrowserItem x, BrowserItem y)
        {
            int result;

            // Comparer uses path hierarchy to differentiate between a folder and items, so a folder might have an advertisement type greater than the item, so we need to show the folder first to manage this
            result = m_naturalStringComparer.Compare(x.PathHierarchy, y.PathHierarchy);

            return result;
        }
    }

    #endregion Comparer
}
