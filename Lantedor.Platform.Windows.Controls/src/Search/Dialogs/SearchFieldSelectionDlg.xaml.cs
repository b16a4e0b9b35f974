/*
 * Holds an editable copy of a field list and lets the user reorder it. The Fields setter clones
 * each incoming field into an observable collection, and a filtered default view of that
 * collection feeds the list view. Only fields that are displayable and pass the privilege check
 * against Proxy are shown. The move buttons reorder the full collection, refresh the view and
 * recompute CanMoveUp and CanMoveDown from the selection. OK closes the window with a true
 * DialogResult.
 */
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Platform.Windows.Controls.Search;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Interfaces.Reporting;
using Lantedor.Synergis.Windows.Data.Fields;
using Lantedor.Workspace;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Lantedor.Platform.Windows.Controls.Search.Dialogs
{
    /// <summary>
    /// Interaction logic for SearchFieldSelectionDlg.xaml
    /// </summary>
    public partial class SearchFieldSelectionDlg : WorkspaceWindow
    {
        /// <summary>
        /// Registered without default metadata, so both flags read false until UpdateButtons first
        /// sets them from the selection.
        /// </summary>
        protected static readonly DependencyProperty CanMoveDownProperty =
            DependencyProperty.Register("CanMoveDown", typeof(bool), typeof(SearchFieldSelectionDlg));

        protected static readonly DependencyProperty CanMoveUpProperty =
            DependencyProperty.Register("CanMoveUp", typeof(bool), typeof(SearchFieldSelectionDlg));

        /// <summary>
        /// Gets or sets the fields.
        /// </summary>
        /// <value>The fields.</value>
        public IList<IField> Fields
        {
            get
            {
                return m_colFields;
            }

            // Edits work on clones, so reordering in the dialog does not touch the caller's
            // instances until they read Fields back; null only empties the list.
            set
            {
                m_colFields.Clear();
                if (value != null)
                {
                    // The foreach casts each IField to Field, so any other implementation throws
                    // InvalidCastException.
                    foreach (Field @field in value)
                    {
                        m_colFields.Add((Field)@field.Clone());
                    }
                }
            }
        }

        private bool CanMoveDown
        {
            get
            {
                return (bool)GetValue(CanMoveDownProperty);
            }

            set
            {
                SetValue(CanMoveDownProperty, value);
            }
        }

        private bool CanMoveUp
        {
            get
            {
                return (bool)GetValue(CanMoveUpProperty);
            }

            set
            {
                SetValue(CanMoveUpProperty, value);
            }
        }

        private readonly ICollectionView m_colView;

        private readonly ObservableCollection<IField> m_colFields =
            new ObservableCollection<IField>();

        /// <summary>
        /// Initializes a new instance of the <see cref="SearchFieldSelectionDlg" /> class.
        /// </summary>
        public SearchFieldSelectionDlg()
        {
            InitializeComponent();

            // The view wraps the same collection the Fields setter fills, so later additions pass
            // through FilterField before they appear.
            m_colView = CollectionViewSource.GetDefaultView(m_colFields);
            m_colView.Filter = FilterField;
            m_lvFields.ItemsSource = m_colView;

            FlowDirection = TLanguage.CultureFlowDirection;
        }

        private void OnButtonMoveDownClick(object sender, RoutedEventArgs e)
        {
            if (m_lvFields.SelectedItems.Count == 1)
            {
                Field field = m_lvFields.SelectedItems[0] as Field;
                // This index is in the full collection, hidden fields included, so the swapped
                // neighbour may be one the filter hides.
                int index = m_colFields.IndexOf(field);
                if (index < m_colFields.Count - 1)
                {
                    // Move raises a collection change that can shift the list's selection;
                    // restoring it keeps the moved field selected for repeated clicks.
                    object selectedItem = m_lvFields.SelectedItem;
                    m_colFields.Move(index, index + 1);
                    m_lvFields.SelectedItem = selectedItem;

                    m_colView.Refresh();

                    UpdateButtons();
                }
            }
        }

        private void OnButtonMoveUpClick(object sender, RoutedEventArgs e)
        {
            if (m_lvFields.SelectedItems.Count == 1)
            {
                Field field = m_lvFields.SelectedItems[0] as Field;
                int index = m_colFields.IndexOf(field);
                if (index > 0)
                {
                    object selectedItem = m_lvFields.SelectedItem;
                    m_colFields.Move(index, index - 1);
                    m_lvFields.SelectedItem = selectedItem;

                    m_colView.Refresh();

                    UpdateButtons();
                }
            }
        }

        private void OnButtonOKClick(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            Close();
        }

        private void OnListFieldsSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            UpdateButtons();
        }

        /// <summary>
        /// Objects that are not Field are always hidden; a Field is shown only if both
        /// IsDisplayable and VerifyPrivileges(Proxy) are true.
        /// </summary>
        private bool FilterField(object obj)
        {
            if (obj is Field)
            {
                Field field = (obj as Field);

                bool filter = field.IsDisplayable;
                filter &= field.VerifyPrivileges(Proxy);
                return filter;
            }

            return false;
        }

        private void UpdateButtons()
        {
            // Example: three visible fields with the middle one moved down gives SelectedIndex 2,
            // so CanMoveUp is true and CanMoveDown is false because 2 is not less than 3 - 1.
            CanMoveUp = m_lvFields.SelectedIndex > 0;
            CanMoveDown = m_lvFields.SelectedIndex >= 0 &&
                          m_lvFields.SelectedIndex < m_colFields.Count - 1;
        }
    }
}
