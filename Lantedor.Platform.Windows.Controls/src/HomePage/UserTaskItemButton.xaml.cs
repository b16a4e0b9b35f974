/*
 * Code-behind for a home page button whose DataContext is a user task or folder item. Initialize
 * must run first: it sets the workspace, creates the UserTaskHelper that every handler uses to
 * tell private from public scope, and copies the item type. The CanExecute handlers decide rename,
 * move and delete from that scope and from global or per-entity privileges. The Executed handlers
 * confirm or gather input and then call the item's own Delete, Rename or Move. UpdateImage shows a
 * private or public badge and runs on DataContext changes and at the end of Initialize.
 */
using System;
using System.Windows;
using System.Windows.Input;
using Lantedor.Platform.Interfaces.Home;
using Lantedor.Platform.Windows.Controls.HomePage.Resources;
using Lantedor.Platform.Windows.Controls.HomePage.Sections.SavedTasks;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.Services;
using Lantedor.Synergis.Windows.Data.Tasks;
using Lantedor.Windows.Controls;

namespace Lantedor.Platform.Windows.Controls.HomePage
{
    using UserHomeItem = Lantedor.Platform.Windows.Controls.HomePage.Sections.SavedTasks.UserHomeItem;
	public partial class UserTaskItemButton : HomeItemButtonBase
	{
        #region Constants and variables

        /// <summary>
        /// Created in Initialize; UpdateImage and the CanExecute handlers call it to get an item's
        /// scope from its HomeId.
        /// </summary>
        private UserTaskHelper m_taskHelper;
        #endregion

        #region Routed commands

        /// <summary>
        /// Commands that route to the matching CanExecute and Executed handlers in this class.
        /// </summary>
        public static RoutedCommand Rename = new RoutedCommand("Rename", typeof(UserTaskItemButton));
        public static RoutedCommand Move = new RoutedCommand("Move", typeof(UserTaskItemButton));
        public static RoutedCommand Delete = new RoutedCommand("Delete", typeof(UserTaskItemButton));

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="UserTaskItemButton"/> class.
        /// </summary>
        public UserTaskItemButton()
        {
            InitializeComponent();

            // Keeps the private/public badge in step when the button is rebound to another item.
            DataContextChanged += OnDataContextChanged;
        }

        /// <summary>
        /// OverlaySize dependency property.
        /// </summary>
        public static readonly DependencyProperty OverlaySizeProperty = DependencyProperty.Register(
            "OverlaySize", typeof(double), typeof(UserTaskItemButton), new PropertyMetadata(48.0));

        /// <summary>
        /// Wrapper for OverlaySizeProperty, which defaults to 48.0.
        /// </summary>
        public double OverlaySize
        {
            get { return (double)GetValue(OverlaySizeProperty); }
            set { SetValue(OverlaySizeProperty, value); }
        }

        /// <summary>
        /// Only task items on a connected workspace get a badge. Folders, disconnected states and
        /// other DataContexts leave the current image unchanged.
        /// </summary>
        private void UpdateImage()
        {
            UserHomeItem genericTaskItem = DataContext as UserHomeItem;
            if (genericTaskItem != null && Workspace != null && Workspace.IsConnected && HomeItemType == HomeItemType.Task)
            {
                // Any scope other than Private is shown with the public image.
                if (m_taskHelper.GetScope(genericTaskItem.HomeId) == UserTaskScope.Private)
                {
                    m_imageTaskType.Source = ImageProvider.GetImageSource(Sentinel.Common.Enumerations.Images.LargeImage.UserTaskPrivate);
                }
                else //public source
                {
                    m_imageTaskType.Source = ImageProvider.GetImageSource(Sentinel.Common.Enumerations.Images.LargeImage.UserTaskPublic);
                }
            }
        }
        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            UpdateImage();
        }
        private void OnCommandDeleteTask_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Starts true and is cleared by the first failing rule. Private items need
            // ManagePrivateTasks. Public tasks need DeletePublicTasks on their own EntityGuid.
            // Public folders pass the per-entity test but then need the global DeletePublicTasks.
            // For example, a public folder with the global privilege can be deleted, while a
            // public task lacking the entity privilege cannot.
            bool canExecute = true;
            UserHomeItem genericTaskItem = DataContext as UserHomeItem;
            if (genericTaskItem == null || Workspace == null || !Workspace.IsConnected)
            {
                canExecute = false;
            }
            else if(m_taskHelper.GetScope(genericTaskItem.HomeId) == UserTaskScope.Private)
            {
                if (!Workspace.Privileges.HasPrivilege(Synergis.Common.Enumerations.Privilege.ManagePrivateTasks))
                {
                    canExecute = false;
                }
            }
            else if (!( Workspace.Privileges.HasPrivilege(genericTaskItem.EntityGuid, Synergis.Common.Enumerations.Privilege.DeletePublicTasks) || this.DataContext is UserFolderItem))
            {
                canExecute = false;
            }
            else if (!Workspace.Privileges.HasPrivilege(Synergis.Common.Enumerations.Privilege.DeletePublicTasks) && this.DataContext is UserFolderItem)
            {
                canExecute = false;
            }
            // Handled is set in every case, so the query does not route further.
            e.CanExecute = canExecute;
            e.Handled = true;
        }

        private void OnCommandRenameTask_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Starts false, so a missing item or a disconnected workspace disables Rename. Private
            // items need ManagePrivateTasks, folders need the global ModifyUserTasks, and public
            // tasks need ModifyUserTasks on their EntityGuid.
            bool canExecute = false;
            UserHomeItem genericTaskItem = DataContext as UserHomeItem;
            if (genericTaskItem != null && Workspace != null && Workspace.IsConnected)
            {
                if (m_taskHelper.GetScope(genericTaskItem.HomeId) == UserTaskScope.Private)
                {
                    canExecute = Workspace.Privileges.HasPrivilege(Privilege.ManagePrivateTasks);
                }
                else if(DataContext is UserFolderItem)
                {
                    canExecute = Workspace.Privileges.HasPrivilege(Privilege.ModifyUserTasks);
                }
                else
                {
                    canExecute = Workspace.Privileges.HasPrivilege(genericTaskItem.EntityGuid, Privilege.ModifyUserTasks);
                }
            }
            e.CanExecute = canExecute;
            e.Handled = true;
        }

        private void OnCommandMoveTask_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Same rules as Rename.
            bool canExecute = false;
            UserHomeItem genericTaskItem = DataContext as UserHomeItem;
            if (genericTaskItem != null && Workspace != null && Workspace.IsConnected)
            {
                if (m_taskHelper.GetScope(genericTaskItem.HomeId) == UserTaskScope.Private)
                {
                    canExecute = Workspace.Privileges.HasPrivilege(Privilege.ManagePrivateTasks);
                }
                else if (DataContext is UserFolderItem)
                {
                    canExecute = Workspace.Privileges.HasPrivilege(Privilege.ModifyUserTasks);
                }
                else
                {
                    canExecute = Workspace.Privileges.HasPrivilege(genericTaskItem.EntityGuid, Privilege.ModifyUserTasks);
                }
            }
            e.CanExecute = canExecute;
            e.Handled = true;
        }
        private void OnCommandTaskDeleteTask_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            UserHomeItem taskItem = DataContext as UserHomeItem;
            if (taskItem == null)
                return;
            // Confirms with a Yes/No warning box, using different text for task items than for
            // folders and other types.
            EmoMessageBoxResult warningResult;
            if (taskItem.HomeItemType == HomeItemType.Task)
                warningResult = EmoMessageBox.Show(TLanguage.GetString(3849), String.Empty, TLanguage.GetString(1007), TLanguage.GetString(1967), EmoMessageBoxImage.Warning, EmoMessageBoxInput.Yes | EmoMessageBoxInput.No);
            else
                warningResult = EmoMessageBox.Show(TLanguage.GetString(13495), String.Empty, TLanguage.GetString(1007), TLanguage.GetString(1967), EmoMessageBoxImage.Warning, EmoMessageBoxInput.Yes | EmoMessageBoxInput.No);

            // Delete runs only on Yes; a false return shows an error box. Choosing No still marks
            // the command handled.
            if (warningResult.Input == EmoMessageBoxInput.Yes && !taskItem.Delete())
            {
                EmoMessageBox.Show(TLanguage.GetString(3769), string.Empty, TLanguage.GetString(25), EmoMessageBoxImage.Error);
            }
            e.Handled = true;
        }
        private void OnCommandTaskRenameTask_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            UserHomeItem taskItem = DataContext as UserHomeItem;
            if (taskItem == null)
                return;
            // Renaming is left entirely to the item.
            taskItem.Rename();
            e.Handled = true;
        }

        private async void OnCommandTaskMoveTask_Executed(object sender, ExecutedRoutedEventArgs e)
        {

            // Returns unhandled when the DataContext is not a UserHomeItem.
            if (!(DataContext is UserHomeItem taskItem))
            {
                return;
            }

            using (MoveWindow window = new MoveWindow())
            {
                // Without a home service no dialog is shown, though the command is still marked
                // handled.
                var homeService = Workspace.Services.Get<IHomeService>();
                if (homeService != null)
                {
                    // The window is initialized with the item's type, subtype, HomeId and name,
                    // plus the negated public-task flag from the home service.
                    await window.InitializeAsync(Workspace, !homeService.IsPublicTaskActive, taskItem.TaskType, taskItem.TaskSubType, taskItem.HomeId, taskItem.Name);
                    // Owning the dialog to the active monitor's window keeps it on top of that
                    // window while ShowDialog blocks.
                    window.Owner = Workspace.ActiveMonitor.Window;
                    if (window.ShowDialog() == true)
                    {
                        // Moves only on OK, from the home service's current folder to the chosen
                        // item.
                        taskItem.Move(window.SelectedItem.Id, homeService.CurrentFolderId);
                    }
                }
            }

            e.Handled = true;
        }
        public override void Initialize(Lantedor.Workspace.IWorkspace workspace)
        {
            // Base initialization comes first because the helper below is built from the Workspace
            // it sets.
            base.Initialize(workspace);
            m_taskHelper = new UserTaskHelper(Workspace as Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace);

            UserHomeItem genericTaskItem = DataContext as UserHomeItem;
            if (genericTaskItem != null)
            {
                // HomeItemType is copied here, and UpdateImage only badges Task items. That is why
                // the final UpdateImage call is needed even if DataContextChanged already fired.
                HomeItemType = genericTaskItem.HomeItemType;
                if (genericTaskItem.HomeItemType == HomeItemType.Folder)
                {
                    // Folders hide this context-menu element.
                    m_cmUserTaskItem.Visibility = Visibility.Collapsed;
                }
            }
            // Both favorites menu items get the item as Parameter and this button as DataContext,
            // so their bindings resolve against the button rather than the item.
            m_addTaskToFavoritesMenuItem.Initialize(Workspace);
            m_addTaskToFavoritesMenuItem.Parameter = DataContext;
            m_addTaskToFavoritesMenuItem.DataContext = this;
            m_removeTaskFromFavoritesMenuItem.Initialize(Workspace);
            m_removeTaskFromFavoritesMenuItem.Parameter = DataContext;
            m_removeTaskFromFavoritesMenuItem.DataContext = this;

            m_favoritesSeparators.DataContext = this;

            // Refreshes the badge now that the helper and HomeItemType are set.
            UpdateImage();
        }
    }
}
