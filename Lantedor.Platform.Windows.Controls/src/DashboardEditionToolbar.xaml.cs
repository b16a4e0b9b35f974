/*
 * Toolbar for editing a dashboard panel: its buttons and menu items pass undo, redo, layering,
 * options and save requests to the panel held in the Dashboard dependency property. Initialize
 * supplies that panel and the page whose UserTask goes with each save, so it must run before the
 * Done or Save handlers fire. Done leaves edit mode and saves when needed.
 */
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Sentinel.Common.Interfaces.Dashboard;
using Lantedor.Sentinel.Common.Interfaces.Pages;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// Interaction logic for DashboardEditionToolbar.xaml
    /// </summary>
    public partial class DashboardEditionToolbar : UserControl
    {
        /// <summary>
        /// Registered without metadata, so Dashboard is null until Initialize or a binding sets it;
        /// every handler checks for that.
        /// </summary>
        private static readonly DependencyProperty DashboardProperty = DependencyProperty.Register("Dashboard",
            typeof(DashboardPanel), typeof(DashboardEditionToolbar));

        private IDashboardPage m_dashboardPage;
        private IWorkspace m_workspace;

        //=====================================================================
        /// <summary>
        /// Visual Studio Designer constructor.
        /// </summary>
        public DashboardEditionToolbar()
        {
            // Set before InitializeComponent so bindings in the XAML resolve against this control,
            // such as its Dashboard property.
            DataContext = this;
            InitializeComponent();
        }

        //=====================================================================
        /// The dashboard's panel we are editing.
        public DashboardPanel Dashboard
        {
            get { return (DashboardPanel)GetValue(DashboardProperty); }
            set { SetValue(DashboardProperty, value); }
        }

        //=====================================================================
        private void OnButtonDoneClick(object sender, RoutedEventArgs e)
        {
            if (Dashboard != null)
            {
                Dashboard.IsEditMode = false;
                // Reading the flag back means the save below happens only if the panel really left
                // edit mode after the assignment.
                if (Dashboard.IsEditMode == false)
                {
                    // Saves whenever auto-save is off; with auto-save on, saves only if there are
                    // pending changes. For example, AutoSave true and IsDirty false skips the
                    // save.
                    if (!Dashboard.AutoSave || Dashboard.IsDirty)
                    {
                        // The true argument is the same one the menu Save passes, so both paths
                        // save the same way.
                        Dashboard.SaveDashboard(m_dashboardPage.UserTask,true);
                    }
                }
            }
        }

        //=====================================================================
        private void OnMenuOptionsClick(object sender, RoutedEventArgs e)
        {
            Button button = sender as Button;
            // Does nothing when the sender is not a Button or the button has no context menu.
            if (button?.ContextMenu == null)
            {
                return;
            }

            // Anchors the menu to the clicked button and opens it just below the button.
            button.ContextMenu.PlacementTarget = button;
            button.ContextMenu.Placement = PlacementMode.Bottom;
            button.ContextMenu.IsOpen = true;
        }

        //=====================================================================
        private void OnMenuItemSaveClick(object sender, RoutedEventArgs e)
        {
            // Saves on request whether or not the panel is dirty or auto-saving, unlike the Done
            // button.
            Dashboard?.SaveDashboard(m_dashboardPage.UserTask,true);
        }

        //=====================================================================
        private void OnMenuItemOptionsClick(object sender, RoutedEventArgs e)
        {
            Dashboard?.ShowOptions();
        }

        //=====================================================================
        private void OnUndoButtonClick(object sender, RoutedEventArgs e)
        {
            Dashboard?.Undo();
        }

        //=====================================================================
        private void OnRedoButtonClick(object sender, RoutedEventArgs e)
        {
            Dashboard?.Redo();
        }

        //=====================================================================
        private void OnSendToBackButtonClick(object sender, RoutedEventArgs e)
        {
            Dashboard?.SendToBack();
        }

        //=====================================================================
        private void OnBringToFrontButtonClick(object sender, RoutedEventArgs e)
        {
            Dashboard?.BringToFront();
        }

        //=====================================================================
        /// <summary>
        /// Initialize the dashboard's panel to edit.
        /// </summary>
        public void Initialize(IWorkspace workspace, IDashboardPage page, DashboardPanel dashboard)
        {
            // Keeps the workspace and page for later handlers; assigning Dashboard goes through
            // the dependency property.
            m_workspace   = workspace;
            m_dashboardPage = page;
            Dashboard     = dashboard;
        }
    }
}
