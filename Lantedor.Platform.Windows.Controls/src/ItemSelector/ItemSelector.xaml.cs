/*
 * Lets a user pick one or more items: a combo box offers a single pick, a list box shows the
 * current picks, and a modal dialog adds further items while excluding those already chosen. The
 * SelectedItems collection records the selection, and the private SelectedItem holds one member of
 * it. UpdateSelection reconciles the two and sets the expand toggle when the collection is
 * replaced, when AllowEmptySelection changes, after the add and remove commands, and when
 * Initialize runs. A flag raised during UpdateSelection keeps the SelectedItem change callback
 * from overwriting the collection while the reconciliation assigns SelectedItem. Callers learn of
 * changes through SelectionChanged and IsDialogOpenChanged.
 */
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Sentinel.Common.XmlBusinessObjects.ExternalSystem.Simulation.LantedorProtocol;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace Lantedor.Platform.Windows.Controls.ItemSelector
{
    /// <summary>
    /// Interaction logic for ItemSelector.xaml
    /// </summary>
    public partial class ItemSelector : UserControl
    {
        #region Commands

        /// <summary>
        /// Command used to add an item to the selection.
        /// </summary>
        public static RoutedUICommand AddItems { get; private set; }

        /// <summary>
        /// Command used to remove the currently selected item from the selection.
        /// </summary>
        public static RoutedUICommand RemoveSelectedItems { get; private set; }

        #endregion

        #region Dependency Properties

        #region AllowEmptySelection

        /// <summary>
        /// <para>Specifies whether the control supports empty selection (e.g., no item selected).</para>
        /// </summary>
        public static readonly DependencyProperty AllowEmptySelectionProperty =
            DependencyProperty.Register("AllowEmptySelection", typeof(bool), typeof(ItemSelector), new PropertyMetadata(OnPropertyAllowEmptySelectionChanged));

        #endregion

        #region EmptySelectionMessage

        /// <summary>
        /// <para>Specifies the welcoming message when there is no selection.</para>
        /// </summary>
        public static readonly DependencyProperty EmptySelectionMessageProperty =
            DependencyProperty.Register("EmptySelectionMessage", typeof(string), typeof(ItemSelector), new PropertyMetadata(string.Empty));

        #endregion

        #region IsDialogOpen

        /// <summary>
        /// Internal, and its wrapper's setter is private, so only the add command changes it; each
        /// change raises IsDialogOpenChanged through the callback.
        /// </summary>
        internal static readonly DependencyProperty IsDialogOpenProperty =
            DependencyProperty.Register("IsDialogOpen", typeof(bool), typeof(ItemSelector), new PropertyMetadata(OnPropertyIsDialogOpenChanged));

        #endregion

        #region ItemList

        /// <summary>
        /// <para>Gets or sets the source of items for the list.</para>
        /// </summary>
        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyProperty.Register("ItemsSource", typeof(object), typeof(ItemSelector));

        #endregion

        #region SelectedItem

        /// <summary>
        /// A change replaces the whole SelectedItems collection with just this item, unless
        /// UpdateSelection is running.
        /// </summary>
        public static readonly DependencyProperty SelectedItemProperty =
            DependencyProperty.Register("SelectedItem", typeof(object), typeof(ItemSelector), new PropertyMetadata(OnPropertySelectedItemChanged));

        #endregion

        #region SelectedItems

        /// <summary>
        /// Registered with no default, so the value is null until a collection is assigned, and
        /// UpdateSelection does nothing until then. The callback fires only when a different
        /// collection instance is assigned, not when its contents change, which is why the add and
        /// remove handlers call UpdateSelection themselves.
        /// </summary>
        public static readonly DependencyProperty SelectedItemsProperty =
            DependencyProperty.Register("SelectedItems", typeof(ObservableCollection<object>), typeof(ItemSelector), new PropertyMetadata(OnPropertySelectedItemsChanged));

        #region Event Handling

        /// <summary>
        /// Each static callback forwards the change to the instance handler of the ItemSelector
        /// that owns it; the type check skips any other DependencyObject.
        /// </summary>
        private static void OnPropertyAllowEmptySelectionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var target = d as ItemSelector;
            if (target != null)
            {
                target.OnAllowEmptySelectionChanged();
            }
        }

        private static void OnPropertyIsDialogOpenChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var target = d as ItemSelector;
            if (target != null)
            {
                target.OnIsDialogOpenChanged();
            }
        }

        private static void OnPropertySelectedItemChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var target = d as ItemSelector;
            if (target != null)
            {
                target.OnSelectedItemChanged();
            }
        }

        private static void OnPropertySelectedItemsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var target = d as ItemSelector;
            if (target != null)
            {
                target.OnSelectedItemsChanged();
            }
        }

        /// <summary>
        /// Re-runs the reconciliation, so turning AllowEmptySelection off while the selection is
        /// empty picks the combo box's first item.
        /// </summary>
        private void OnAllowEmptySelectionChanged()
        {
            UpdateSelection();
        }

        private void OnAddExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            using (var dialog = new ItemSelectorDlg())
            {
                dialog.Initialize(Workspace);
                dialog.ItemsSource = ItemsSource;
                // Passing the current picks as exclusions means the dialog offers only items not
                // yet in SelectedItems.
                dialog.ExcludedItems.AddRange(SelectedItems.ToArray());
                // Stays true for the whole modal ShowDialog call, so IsDialogOpenChanged fires
                // with true before the dialog shows and with false after it closes.
                IsDialogOpen = true;
                // ShowDialog returns a nullable bool; only an explicit true adds the dialog's
                // picks, so cancelling leaves the selection unchanged.
                if (dialog.ShowDialog() == true)
                {
                    SelectedItems.AddRange(dialog.SelectedItems.ToArray());
                    // The contents changed without replacing the collection, so the property
                    // callback does not fire; UpdateSelection is called here to refresh
                    // SelectedItem and the toggle.
                    UpdateSelection();
                    OnSelectionChanged();
                }
                IsDialogOpen = false;
            }
        }

        /// <summary>
        /// Relays the combo box drop-down events to this control's subscribers, passing the
        /// original sender on unchanged.
        /// </summary>
        private void OnComboBoxDropDownClosed(object sender, EventArgs e)
        {
            if (ComboBoxDropDownClosed != null)
            {
                ComboBoxDropDownClosed(sender, e);
            }
        }

        private void OnComboBoxDropDownOpened(object sender, EventArgs e)
        {
            if (ComboBoxDropDownOpened != null)
            {
                ComboBoxDropDownOpened(sender, e);
            }
        }

        private void OnIsDialogOpenChanged()
        {
            if (IsDialogOpenChanged != null)
            {
                IsDialogOpenChanged(this, IsDialogOpen);
            }
        }

        private void OnRemoveCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // The remove command is enabled only while at least one row is selected in the list
            // box.
            e.CanExecute = m_lstSelector.SelectedItems.Count > 0;
        }

        private void OnRemoveExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            // Snapshots the list box's selection before removing, so the loop does not enumerate a
            // collection that the removals may alter.
            var selectedItems = m_lstSelector.SelectedItems.Cast<object>().ToList();
            foreach (var selectedItem in selectedItems)
            {
                SelectedItems.Remove(selectedItem);
            }
            // If the removed item was SelectedItem, UpdateSelection moves it to the first
            // remaining item, or to the combo box's first item or null when none remain.
            UpdateSelection();
            OnSelectionChanged();
        }

        private void OnSelectedItemChanged()
        {
            // Don't update if already updating (e.g., drop-down, etc.).
            if (m_isUpdating)
            {
                // The flag is set while UpdateSelection assigns SelectedItem or the combo box
                // index; without this return, picking the first of several items would cut the
                // collection down to that one item.
                return;
            }
            // Update.
            SelectedItems.Clear();
            // A null pick leaves SelectedItems empty.
            if (SelectedItem != null)
            {
                SelectedItems.Add(SelectedItem);
            }
            OnSelectionChanged();
        }

        private void OnSelectedItemsChanged()
        {
            UpdateSelection();
        }

        private void OnSelectionChanged()
        {
            if (SelectionChanged != null)
            {
                SelectionChanged(this, EventArgs.Empty);
            }
        }

        #endregion

        #endregion

        #endregion

        #region Properties

        public bool AllowEmptySelection
        {
            get { return (bool)GetValue(AllowEmptySelectionProperty); }
            set { SetValue(AllowEmptySelectionProperty, value); }
        }

        public string EmptySelectionMessage
        {
            get { return (string)GetValue(EmptySelectionMessageProperty); }
            set { SetValue(EmptySelectionMessageProperty, value); }
        }

        /// <summary>
        /// Derived from the collection count; it is not a dependency property and raises no change
        /// notification.
        /// </summary>
        public bool HasSelection
        {
            get { return SelectedItems.Count > 0; }
        }

        #region IsDialogOpen

        public bool IsDialogOpen
        {
            get { return (bool)GetValue(IsDialogOpenProperty); }
            private set { SetValue(IsDialogOpenProperty, value); }
        }

        #endregion

        #region ItemsSource

        public object ItemsSource
        {
            get { return (object)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        #endregion

        /// <summary>
        /// Sets the list box's minimum height rather than a fixed height, so the list can still
        /// grow past it.
        /// </summary>
        public double ListHeight
        {
            get { return m_lstSelector.MinHeight; }
            set { m_lstSelector.MinHeight = value; }
        }

        /// <summary>
        /// True only inside UpdateSelection; the finally block resets it, so an exception cannot
        /// leave the SelectedItem callback disabled.
        /// </summary>
        private bool m_isUpdating = false;

        #region SelectedItem

        private object SelectedItem
        {
            get { return (object)GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }

        #endregion

        #region SelectedItems

        public ObservableCollection<object> SelectedItems
        {
            get { return (ObservableCollection<object>)GetValue(SelectedItemsProperty); }
            set { SetValue(SelectedItemsProperty, value); }
        }

        #endregion

        /// <summary>
        /// Assigned only by Initialize and handed to each add dialog.
        /// </summary>
        public IWorkspace Workspace { get; private set; }

        #endregion

        #region Events

        #region ComboBoxDropDownClosed

        public event EventHandler ComboBoxDropDownClosed;

        #endregion

        #region ComboBoxDropDownOpened

        public event EventHandler ComboBoxDropDownOpened;

        #endregion

        #region IsDialogOpenChanged

        /// <summary>
        /// Carries the new IsDialogOpen value as its argument.
        /// </summary>
        public event EventHandler<bool> IsDialogOpenChanged;

        #endregion

        #region SelectionChanged

        /// <summary>
        /// Raised by the add and remove commands, by Clear and by a SelectedItem change, but not by
        /// UpdateSelection itself.
        /// </summary>
        public event EventHandler SelectionChanged;

        #endregion

        #endregion

        #region Constructors

        /// <summary>
        /// Both commands are created once for the type and shared by every instance.
        /// </summary>
        static ItemSelector()
        {
            AddItems = new RoutedUICommand("AddItem", "AddItem", typeof(ItemSelector));
            RemoveSelectedItems = new RoutedUICommand("RemoveSelectedItems", "RemoveSelectedItems", typeof(ItemSelector));
        }

        public ItemSelector()
        {
            // Visual custom control initialization.
            InitializeComponent();
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Touches only the collection and the event; SelectedItem and the expand toggle keep their
        /// values until UpdateSelection next runs.
        /// </summary>
        public void Clear()
        {
            SelectedItems.Clear();
            OnSelectionChanged();
        }

        /// <summary>
        /// Stores the workspace for later add dialogs, then reconciles any selection assigned
        /// before this call.
        /// </summary>
        public void Initialize(IWorkspace workspace)
        {
            Workspace = workspace;
            UpdateSelection();
        }

        #endregion

        /// <summary>
        /// Reconciles SelectedItem with SelectedItems and sets the toggle. With SelectedItems [A,
        /// B] and SelectedItem C, C is not in the collection, so SelectedItem becomes A, and the
        /// toggle is checked because the count 2 exceeds 1. With an empty collection and
        /// AllowEmptySelection true, SelectedItem becomes null and the toggle is cleared.
        /// </summary>
        private void UpdateSelection()
        {
            if (SelectedItems == null)
            {
                return;
            }

            try
            {
                // Suppresses OnSelectedItemChanged while SelectedItem is assigned below, which
                // would otherwise reduce SelectedItems to that one item.
                m_isUpdating = true;

                // If the SelectedItem is not in the list of selected items, pick a new one. This covers cases such as:
                // 1. Selected items were manually specified from XAML, so no change event occurred on the SelectedItem.
                // 2. Simple selector was previously open in Maximized state, so selection was done from the list of items.
                if (SelectedItem == null || SelectedItems.Contains(SelectedItem) == false)
                {
                    if (SelectedItems.Count > 0)
                    {
                        // If there are selected items, take the first one.
                        SelectedItem = SelectedItems.FirstOrDefault();
                    }
                    else if (AllowEmptySelection == false && m_cboSelector.Items.Count > 0)
                    {
                        // Otherwise, if the populated item selection is not empty (e.g., ('Select all' or none), take the first item.
                        m_cboSelector.SelectedIndex = 0;
                        // Adds whatever SelectedItem holds after the combo box index was set to
                        // its first entry.
                        SelectedItems.Add(SelectedItem);
                    }
                    else
                    {
                        // Otherwise, empty selection.
                        SelectedItem = null;
                    }
                }

                // Update the expaned / collapse button to display the content of the list of selected items.
                m_btnSimpleAvanced.IsChecked = SelectedItems.Count > 1;
            }
            finally
            {
                m_isUpdating = false;
            }
        }
    }
}
