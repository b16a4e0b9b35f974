/*
 * Shows the manufacturers known to the workspace's unit extension service and returns the names
 * the user picks. The caller fills ExcludedManufacturers, then calls Initialize, which loads,
 * sorts and filters the list into Manufacturers. The Add command or a double-click appends names
 * to SelectedManufacturers and closes with DialogResult true, while Cancel closes with false.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Lantedor.Platform.Windows.Controls.UnitExtensions.Model;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Synergis.Common.Interfaces.Services;
using Lantedor.Workspace;
using IWorkspace = Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace;

namespace Lantedor.Platform.Windows.Controls.UnitExtensions
{
    /// <summary>
    /// Interaction logic for AddManufacturersDlg.xaml
    /// </summary>
    public partial class AddManufacturersDlg : WorkspaceWindow
    {
        public static readonly RoutedCommand Add = new RoutedCommand(
            name: nameof(Add),
            ownerType: typeof(AddManufacturersDlg));

        public ObservableCollection<ManufacturerItem> Manufacturers { get; private set; }
        public List<string> SelectedManufacturers { get; private set; }
        /// <summary>
        /// These names are filtered out only inside Initialize, so entries added after that call do
        /// not change the shown list.
        /// </summary>
        public List<string> ExcludedManufacturers { get; private set; }

        public AddManufacturersDlg()
        {
            Manufacturers = new ObservableCollection<ManufacturerItem>();
            SelectedManufacturers = new List<string>();
            ExcludedManufacturers = new List<string>();

            InitializeComponent();
        }

        #region EventHandler

        private void OnButtonCancelClick(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        private void OnCommandAdd_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            if (IsLoaded)
            {
                // Until the window is loaded, CanExecute keeps its default false; afterwards Add
                // is enabled only while at least one item is selected.
                e.CanExecute = m_manufacturersListbox.SelectedItems.Count > 0;
            }
            e.Handled = true;
        }

        private void OnCommandAdd_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            foreach (ManufacturerItem manufacturer in m_manufacturersListbox.SelectedItems)
            {
                // Names are appended in SelectedItems order; this class never clears the list, so
                // earlier entries stay.
                SelectedManufacturers.Add(manufacturer.Name);
            }
            e.Handled = true;

            DialogResult = true;
            Close();
        }

        private void OnManufacturerDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (!(sender is ListBoxItem item))
            {
                return;
            }
            if (!(item.Content is ManufacturerItem manufacturer))
            {
                return;
            }
            // Only the double-clicked item is added, whatever else is selected in the list box.
            SelectedManufacturers.Add(manufacturer.Name);

            e.Handled = true;
            DialogResult = true;
            Close();
        }
        #endregion

        public override void Initialize(Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace workspace)
        {
            base.Initialize(workspace);

            // The base workspace is cast to reach Services; when Get returns null, Manufacturers
            // stays empty.
            var unitExtensionService = ((Lantedor.Workspace.IWorkspace)Workspace).Services.Get<IUnitExtensionService>();
            if(unitExtensionService != null)
            {
                var list = new List<ManufacturerItem>();

                foreach(var manufacturer in unitExtensionService.Manufacturers)
                {
                    list.Add(new ManufacturerItem(manufacturer.Name, manufacturer.Icon));
                }

                // Sorts case-insensitively by name through ManufacturerItem.CompareTo, so "alpha"
                // comes before "Beta".
                list.Sort();
                foreach(var item in list)
                {
                    // Exclusion uses exact string matching, so excluding "Alpha" still keeps
                    // "alpha".
                    if (!ExcludedManufacturers.Contains(item.Name))
                    {
                        Manufacturers.Add(item);
                    }
                }
            }
        }
    }
}
