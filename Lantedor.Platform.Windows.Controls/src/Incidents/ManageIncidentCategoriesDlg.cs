using Lantedor.Epsilon.Common.Interfaces;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Platform.Windows.Controls;
using Lantedor.Platform.Windows.Controls.Dialogs;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace Lantedor.Platform.Windows.Controls.Incidents
{
    /// <summary>
    /// Dialog box to manage incident categories
    /// </summary>
    public partial class ManageIncidentCategoriesDlg : WorkspaceWindow
    {
        #region Accessors

        /// <summary>
        /// Backs SelectedCategory so the ListBox can two-way bind its SelectedItem; with Extended
        /// selection this holds only one of the selected items, so multi-item commands read
        /// m_lbCategories.SelectedItems instead.
        /// </summary>
        public static readonly DependencyProperty SelectedCategoryProperty = DependencyProperty.Register("SelectedCategory", typeof(string), typeof(ManageIncidentCategoriesDlg), new PropertyMetadata(null));

        /// <summary>
        /// List of categories to manage.
        /// </summary>
        public ObservableCollection<string> Categories { get; private set; }

        /// <summary>
        /// Gets or sets if the category list is dirty.
        /// </summary>
        public bool IsDirty { get; set; }

        /// <summary>
        /// Gets the last category added. Null if none.
        /// </summary>
        public string LastAddedCategory { get; private set; }

        public string SelectedCategory
        {
            get { return (string)GetValue(SelectedCategoryProperty); }
            set { SetValue(SelectedCategoryProperty, value); }
        }

        #endregion

        #region Constructors

        public ManageIncidentCategoriesDlg()
        {
            // Categories must exist before InitializeComponent, because the XAML binds the ListBox
            // ItemsSource to it by element name; created later, the binding would see null.
            PreInitializeComponent();
            InitializeComponent();

        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Handles the Click event of the button:Save control.
        /// Save the changes to the categories in database.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void OnButtonSaveClicked(object sender, RoutedEventArgs e)
        {
            // With no proxy or no system configuration nothing is written, yet the dialog still
            // closes with a true result.
            if (Proxy != null)
            {
                var systemConfiguration = Proxy.EntityManager.SystemConfiguration;
                if (systemConfiguration != null)
                {
                    systemConfiguration.UpdateIncidentCategories(Categories);
                    // The list is pushed into the configuration entity first and only then written
                    // to the datastore; reversing the two calls would persist the old list.
                    Proxy.EntityManager.SafeUpdateDS();
                }
            }
            DialogResult = true;
        }
        /// <summary>
        /// Handles the Executed event of the CommandAdd control.
        /// Opens a popup to add a category.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Input.ExecutedRoutedEventArgs"/> instance containing the event data.</param>
        private void OnCommandAddExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            AddCategory();
        }

        /// <summary>
        /// Handles the CanExecute event of the OnCommandDeleteCanExecute control.
        /// Enables the Delete command if a category is selected.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Input.CanExecuteRoutedEventArgs"/> instance containing the event data.</param>
        private void OnCommandDeleteCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = (m_lbCategories.SelectedItems.Count > 0);
            e.Handled = true;
        }

        /// <summary>
        /// Handles the Executed event of the OnCommandDeleteExecuted control.
        /// Removes the selected categories.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Input.ExecutedRoutedEventArgs"/> instance containing the event data.</param>
        private void OnCommandDeleteExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            // Copied into a list first because removing from Categories changes SelectedItems
            // while it is being enumerated.
            var toremove = m_lbCategories.SelectedItems.OfType<string>().ToList();
            RemoveCategories(toremove);
        }

        /// <summary>
        /// Handles the CanExecute event of the OnCommandEditCanExecute control.
        /// Enables the Edit command if exactly one category is selected.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Input.CanExecuteRoutedEventArgs"/> instance containing the event data.</param>
        private void OnCommandEditCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = (m_lbCategories.SelectedItems.Count == 1);
            e.Handled = true;
        }

        /// <summary>
        /// Handles the Executed event of the OnCommandEditExecuted control.
        /// Opens a popup to edit the category.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Input.ExecutedRoutedEventArgs"/> instance containing the event data.</param>
        private void OnCommandEditExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            EditCategory(SelectedCategory);
        }

        private void OnCommandMoveDownCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // CanExecute guarantees a single selection not already at the bottom, so index + 1 in
            // the handler never goes past the end of the list.
            e.CanExecute = (m_lbCategories.SelectedItems.Count == 1 && m_lbCategories.SelectedIndex < m_lbCategories.Items.Count - 1);
            e.Handled = true;
        }

        private void OnCommandMoveDownExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            string items = SelectedCategory;

            // IndexOf returns the first match, so a category appearing twice would move its first
            // copy rather than the selected one.
            int index = Categories.IndexOf(items);
            // After Remove the list is one shorter, so inserting at index + 1 places the item one
            // slot lower; for example "B" at 1 in [A,B,C] becomes [A,C,B].
            Categories.Remove(items);
            Categories.Insert(index + 1, items);
            // Removing the item clears the ListBox selection; it is restored here so the item
            // stays selected for repeated moves.
            SelectedCategory = items;
            IsDirty = true;
        }

        private void OnCommandMoveUpCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Requires a single selection above the top row, so index - 1 in the handler is at
            // least 0.
            e.CanExecute = (m_lbCategories.SelectedItems.Count == 1 && m_lbCategories.SelectedIndex > 0);
            e.Handled = true;
        }

        private void OnCommandMoveUpExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            string items = SelectedCategory;

            int index = Categories.IndexOf(items);
            Categories.Remove(items);
            Categories.Insert(index - 1, items);
            SelectedCategory = items;
            IsDirty = true;
        }
        #endregion

        #region Methods

        /// <summary>
        /// Shows the add category dialog box
        /// </summary>
        public void AddCategory()
        {
            using (var dlg = new AddStringDlg())
            {
                dlg.Owner = this;
                dlg.Title = TLanguage.GetString(11192);
                dlg.Mode = DialogMode.Add;
                // The current names are passed as exceptions so the add dialog can refuse
                // duplicates.
                dlg.Exceptions.AddRange(Categories);
                if (dlg.ShowDialog() == true)
                {
                    Categories.Add(dlg.ValueText);
                    LastAddedCategory = dlg.ValueText;
                    IsDirty = true;
                }
            }
        }

        /// <summary>
        /// Shows the modify category dialog box
        /// </summary>
        /// <param name="category">The category to edit.</param>
        public void EditCategory(string category)
        {
            using (var dlg = new AddStringDlg())
            {
                dlg.Owner = this;
                dlg.Title = TLanguage.GetString(11193);
                // Edits SelectedCategory, not the category parameter; the two match only when
                // called from the Edit command.
                var categoryName = SelectedCategory;
                dlg.ValueText = categoryName;
                dlg.Mode = DialogMode.Edit;
                // The list still includes the name being edited, so the dialog receives it among
                // the exceptions as well.
                dlg.Exceptions.AddRange(Categories);
                if (dlg.ShowDialog() == true)
                {
                    // Replaced in place so the edited category keeps its position in the order.
                    int index = Categories.IndexOf(categoryName);
                    Categories.RemoveAt(index);
                    Categories.Insert(index, dlg.ValueText);
                    // Keeps LastAddedCategory pointing at the same entry after a rename.
                    if (LastAddedCategory == categoryName)
                    {
                        LastAddedCategory = dlg.ValueText;
                    }
                    IsDirty = true;
                }
            }
        }

        /// <summary>
        /// Initializes this instance using the specified workspace
        /// and loads the categories.
        /// </summary>
        /// <param name="workspace">The workspace.</param>
        public override void Initialize(IWorkspace workspace)
        {
            base.Initialize(workspace);
            RefreshData();
        }

        /// <summary>
        /// Reloads the categories from the system configuration
        /// </summary>
        public void RefreshData()
        {
            // Cleared before any check, so when no configuration is available the list ends up
            // empty rather than stale.
            Categories.Clear();
            if (Proxy != null)
            {
                IBOSystemConfiguration systemConfiguration = Proxy.EntityManager.SystemConfiguration;
                if (systemConfiguration != null)
                {
                    var categories = systemConfiguration.GetIncidentCategories();
                    // A null result from the configuration is treated as an empty list.
                    if (categories != null)
                    {
                        foreach (var category in categories)
                        {
                            Categories.Add(category);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Removes the specified categories from the current list
        /// </summary>
        /// <param name="categoriesToRemove">List of categories to remove.</param>
        public void RemoveCategories(IEnumerable<string> categoriesToRemove)
        {
            // IsDirty is only ever set to true here, never reset, so removing names that are
            // absent leaves an earlier dirty state unchanged.
            var isDirty = false;
            foreach (var category in categoriesToRemove)
            {
                // Names not in the list are skipped; Remove takes only the first occurrence of a
                // duplicate name.
                if (Categories.Contains(category))
                {
                    isDirty = true;
                    Categories.Remove(category);
                    if (LastAddedCategory == category)
                    {
                        // Set to an empty string rather than null once the last-added category is
                        // deleted.
                        LastAddedCategory = string.Empty;
                    }
                }
            }

            if (isDirty)
            {
                IsDirty = true;
            }
        }

        #endregion
        private void PreInitializeComponent()
        {
            Categories = new ObservableCollection<string>();

        }
    }
}
