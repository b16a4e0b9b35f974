/*
 * A dialog that lists the unit extensions of one unit type and returns the ones the user picks.
 * Initialize fills the list from the extension service after construction. OK or a double-click
 * writes SelectedExtensions and closes with DialogResult true, and Cancel closes with false. The
 * list is shown through a view sorted by name.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Platform.Windows.Controls.UnitExtensions.Model;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.Services;
using Lantedor.Windows.Controls;

namespace Lantedor.Platform.Windows.Controls.UnitExtensions
{
    public partial class AddExtensionsDlg : WorkspaceWindow
    {
        /// <summary>
        /// This is the backing collection; the UI sees it through m_extensionsView, which sorts it.
        /// </summary>
        private readonly ObservableCollection<ExtensionItem> m_extensions = new ObservableCollection<ExtensionItem>();
        public List<ExtensionItem> m_selectedExtensions = new List<ExtensionItem>();
        private readonly ICollectionView m_extensionsView;

        public ObservableCollection<ExtensionItem> Extensions => m_extensions;

        public ICollectionView ExtensionsView => m_extensionsView;

        public List<ExtensionItem> SelectedExtensions => m_selectedExtensions;

        public AddExtensionsDlg()
        {
            // The view is created before InitializeComponent, so it is already set when the XAML
            // loads.
            m_extensionsView = CollectionViewSource.GetDefaultView(m_extensions);
            m_extensionsView.SortDescriptions.Add(new SortDescription("Name", ListSortDirection.Ascending));
            InitializeComponent();
        }

        public void Initialize(IWorkspace workspace, UnitType unitType, List<Guid> excludedExtensions)
        {
            Initialize(workspace);

            var service = Workspace.Services.Get<IUnitExtensionService>();
            if (service != null)
            {
                 // A null exclusion list means nothing is excluded.
                 var exclusion = new HashSet<Guid>();
                 if (excludedExtensions != null)
                 {
                     exclusion = new HashSet<Guid>(excludedExtensions);
                 }

                foreach (var e in service.Extensions)
                {
                    // An extension is listed only if it is visible, not excluded, matches the
                    // requested unit type, and is not named exactly "Archiver".
                    if (e.IsVisible && !exclusion.Contains(e.Id) && e.Type == unitType && e.Name != "Archiver")
                    {
                        var extension = new ExtensionItem(e);
                        // Items equal to one already listed are skipped, using ExtensionItem's
                        // equality.
                        if (!m_extensions.Contains(extension))
                        {
                            m_extensions.Add(extension);
                        }
                    }
                }
            }
        }

        private void OnButtonCancelClick(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        private void OnButtonOkClick(object sender, RoutedEventArgs e)
        {
            // Cleared first, so the result holds only the current list selection.
            SelectedExtensions.Clear();
            SelectedExtensions.AddRange(m_listExtensions.SelectedItems.Cast<ExtensionItem>());
            DialogResult = true;
            Close();
        }

        private void OnExtensionDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (!(sender is ListBoxItem item))
            {
                return;
            }

            var unit = item.Content as ExtensionItem;
            if (unit == null)
            {
                return;
            }

            // Only the double-clicked item is added. Marking the event handled stops it from
            // routing further before the dialog closes.
            SelectedExtensions.Add(unit);
            e.Handled = true;

            DialogResult = true;
            Close();
        }

        private void OnExtensionsSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // OK stays disabled until at least one extension is selected.
            OkButton.IsEnabled = m_listExtensions.SelectedItems.Count > 0;
        }
    }
}
