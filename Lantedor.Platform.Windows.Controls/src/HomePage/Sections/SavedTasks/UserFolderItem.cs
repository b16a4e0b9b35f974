using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Interfaces.Services;
using Lantedor.Workspace;
using System;
using System.Collections.Generic;
using System.Windows.Media;

namespace Lantedor.Platform.Windows.Controls.HomePage.Sections.SavedTasks
{
    /// <summary>
    /// Class reserved to manipulate a user folder item
    /// </summary>
    public class UserFolderItem : UserHomeItem
    {
        #region Public Properties
        /// <summary>
        /// The task behind the folder item.
        /// </summary>
        private ExistingTask Task { get; set; }

        /// <summary>
        /// List of UsertaskGuid that was saved by user
        /// </summary>
        public List<Guid> ChildHomeItem { get; set; }

        /// <summary>
        /// True if the group of task was created by admin and not modifiable by user
        /// </summary>
        public bool IsPublicTaskGroup { get; private set; }

        /// <summary>
        /// The task folder unique ID.
        /// </summary>
        public override Guid HomeId
        {
            // Guid.Empty unless set in the constructor.
            get { return m_userFolderId; }
        }

        /// <summary>
        /// The task favorite icon used in home page.
        /// </summary>
        public override ImageSource HomeIcon
        {
            get
            {
                return Thumbnail;
            }
        }

        /// <summary>
        /// Tasks service
        /// </summary>
        public IHomeService HomeService { get; private set; }
        /// <summary>
        /// Thumbnail of this user folder
        /// </summary>
        public ImageSource Thumbnail { get; private set; }
        #endregion

        #region Private Members

        /// <summary>
        /// Fixed at construction from folderGuid; the folder keeps this id across renames and
        /// moves.
        /// </summary>
        private Guid m_userFolderId = Guid.Empty;
        #endregion

        #region Constructors
        /// <summary>
        /// Standard constructor
        /// </summary>
        /// <param name="workspace">The workspace.</param>
        /// <param name="folderName">name of the user folder</param>
        /// <param name="folderGuid">Guid to the user folder</param>
        /// <param name="task">original task</param>
        /// <param name="thumbnail">Thumbnail of this user folder</param>
        public UserFolderItem(IWorkspace workspace, string folderName, Guid folderGuid, ExistingTask task, ImageSource thumbnail)
        {
            Workspace = workspace;
            // Workspace must be non-null here; HomeService may be null and every later use checks
            // it.
            HomeService = Workspace.Services.Get<IHomeService>();
            Name = folderName;
            Thumbnail = thumbnail;
            Task = task;
            HomeItemType = Platform.Interfaces.Home.HomeItemType.UserFolder;

            m_userFolderId = folderGuid;
            ChildHomeItem = new List<Guid>();
            // Fills Fields from the folder name so the UI shows it at once.
            UpdateFields();
        }

        #endregion

        #region Public Methods
        /// <summary>
        /// Execute the action associated with the favorite item.
        /// </summary>
        /// <returns>True when the UI has been updated.</returns>
        public override bool Execute()
        {
            // The refresh is not awaited; returning false tells the caller the UI was not updated.
            Task.RefreshDataAsync(HomeId);
            return false;
        }

        /// <summary>
        /// Delete the current task.
        /// </summary>
        /// <returns>True if deleted successfully.</returns>
        public override bool Delete()
        {
            bool deleted = false;
            if (HomeService != null)
            {
                deleted = HomeService.DeleteFolder(HomeId);
            }

            return deleted;
        }

        /// <inheritdoc />
        public override void Move(Guid destinationId, Guid currentTaskGroupLocation)
        {
            // currentTaskGroupLocation is ignored; only the folder id and destination are passed.
            HomeService?.MoveUserTaskGroup(HomeId, destinationId);
        }

        /// <inheritdoc />
        public override bool Execute(Platform.Interfaces.Home.IHomeSubItem subItem)
        {
            return Execute();
        }

        /// <summary>
        /// Rename the task.
        /// </summary>
        /// <returns>True if renamed successfully.</returns>
        public override bool Rename()
        {
            bool rename = false;
            if (HomeService != null)
            {
                using (var dlg = new InputDlg { LabelText = TLanguage.GetString(1446), InputText = Name, ActionText = TLanguage.GetString(187) })
                {
                    dlg.Initialize((Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace)Workspace);
                    dlg.Owner = Workspace.ActiveMonitor.Window;
                    var res = dlg.ShowDialog();
                    // The service is called only when the dialog is confirmed and the text
                    // actually changed.
                    if (res == true && dlg.InputText != Name)
                    {
                        rename = HomeService.RenameFolder(HomeId, dlg.InputText);
                        if (rename)
                        {
                            // Name is updated only after the service confirms the rename.
                            Name = dlg.InputText;
                        }
                    }
                }
            }
            // Runs even when nothing changed, so Fields always matches Name.
            UpdateFields();
            return rename;
        }
        #endregion

        #region Helper Methods
        private void UpdateFields()
        {
            var list = new List<string>();
            list.Add(Name);

            // A new list is assigned instead of changing the old one so the dependency property
            // reports a change.
            Fields = list;
        }
        #endregion
    }
}
