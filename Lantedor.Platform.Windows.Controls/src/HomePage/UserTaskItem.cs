/*
 * Presents a saved user task as a home-page item. The constructor resolves the task's type
 * descriptor for its display name, technology and hierarchy. It also decides availability from the
 * user's privilege and the validity of a registered task extension, then builds the search/display
 * Fields. Delete, Execute and Move hand off to the page and home services; Rename shows a dialog
 * and rebuilds Fields.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

using Lantedor.Platform.Interfaces.Home;
using Lantedor.Platform.Windows.Controls.HomePage.Resources;
using Lantedor.Platform.Windows.Controls.HomePage.Sections.SavedTasks;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Interfaces.Services;
using Lantedor.Synergis.Common.Interfaces.Tasks;
using Lantedor.Synergis.Windows.Data.Tasks;
using Lantedor.Threading.Tasks;
using Lantedor.Workspace;
using Lantedor.Workspace.Tasks;
using UserHomeItem = Lantedor.Platform.Windows.Controls.HomePage.Sections.SavedTasks.UserHomeItem;
using IHomeService = Lantedor.Synergis.Common.Interfaces.Services.IHomeService;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

namespace Lantedor.Platform.Windows.Controls.HomePage
{
    public sealed class UserTaskItem : UserHomeItem
    {
        public static readonly DependencyProperty IsFavoriteProperty = DependencyProperty.Register(
            "IsFavorite",
            typeof(bool),
            typeof(UserTaskItem), new PropertyMetadata(false));

        private TechnologyType m_technology;
        private string m_hierarchy = string.Empty;
        private Guid m_userTaskId = Guid.Empty;
        /// <summary>
        /// Set only when a logical id is passed; while null it is left out of Fields.
        /// </summary>
        private string LogicalId;

        public override Guid EntityGuid { get { return m_userTaskId; } }
        public override string HomeHierarchy { get { return m_hierarchy; } }
        public override ImageSource HomeIcon { get { return Thumbnail; } }
        public override Guid HomeId { get { return EntityGuid; } }
        /// <summary>
        /// Returns a new empty list on each read, so the item never exposes sub-items.
        /// </summary>
        public override List<IHomeSubItem> HomeSubItems { get { return new List<IHomeSubItem>(); } }
        public override TechnologyType HomeTechnology { get { return m_technology; } }
        public override bool IsAvailable { get; set; }
        public override bool IsFavorite
        {
            get { return (bool)GetValue(IsFavoriteProperty); }
            set { SetValue(IsFavoriteProperty, value); }
        }
        public override bool IsValid
        {
            // Validity is simply availability as computed in the constructor.
            get { return IsAvailable; }
        }
        public IPageService PageService { get; private set; }
        public IHomeService HomeService { get; private set; }
        public override int SearchRelevance { get; set; }
        public IUserTask Task { get; private set; }
        public override Guid TaskSubType { get { return (Task != null) ? Task.TaskSubType : Guid.Empty; } }
        public override Guid TaskType { get { return (Task != null) ? Task.TaskType : Guid.Empty; } }
        public ImageSource Thumbnail { get; private set; }
        /// <summary>
        /// The subtype wins when it is non-empty. With TaskType A and an empty subtype the result
        /// is A; with subtype B it is B. This value drives the privilege and extension checks.
        /// </summary>
        public override Guid Type { get { return (Task == null) ? Guid.Empty : (Task.TaskSubType != Guid.Empty) ? Task.TaskSubType : Task.TaskType; } }
        public string TypeName { get; private set; }

        /// <summary>
        /// The task is dereferenced immediately, so it must not be null. The workspace must expose
        /// Services and TaskExtensions.
        /// </summary>
        public UserTaskItem(IWorkspace workspace, IPageService pageService, IUserTask task, ImageSource thumbnail, int? logicalId = null)
        {
            Workspace = workspace;
            PageService = pageService;
            // May be null when no home service is registered; Move checks for that.
            HomeService = Workspace.Services.Get<IHomeService>();

            m_userTaskId = task.Guid;

            // Task properties
            Task = task;
            Name = task.Name;
            if (logicalId != null)
                LogicalId = logicalId.ToString();

            Thumbnail = thumbnail;

            HomeItemType = HomeItemType.UserTask;

            // Without a descriptor, the item falls back to an empty type name,
            // OrganizationalExtension technology and an empty hierarchy.
            ITaskDescriptor taskTypeDescriptor = TaskProvider.GetTaskDescriptor(TaskType, TaskSubType);
            TypeName = (taskTypeDescriptor != null) ? taskTypeDescriptor.Name : "";
            m_technology = (taskTypeDescriptor != null) ? (TechnologyType)taskTypeDescriptor.Technology : TechnologyType.OrganizationalExtension;
            m_hierarchy = taskTypeDescriptor != null && taskTypeDescriptor.Hierarchy != null ? taskTypeDescriptor.Hierarchy : string.Empty;

            ITaskExtension extension = workspace.TaskExtensions.GetChild(Type);
            bool isExtensionValid = (extension != null && extension.IsValid);

            // Both conditions are required: the privilege for the effective Type, and a non-null,
            // valid task extension for it.
            IsAvailable = PageService.HasPrivilege(Type) && isExtensionValid;

            UpdateFields();
        }

        #region Methods

        public override bool Delete()
        {
            bool success = PageService.DeleteTask(EntityGuid);
            return success;
        }

        public override bool Execute()
        {
            // The open is not awaited, so true is returned at once whatever the outcome.
            PageService.OpenTaskAsync(EntityGuid).FireAndForget();
            return true;
        }

        public override bool Execute(IHomeSubItem subItem)
        {
            // The sub-item is ignored; a user task opens the same way either way.
            return Execute();
        }

        public override bool Rename()
        {
            var dlg = new RenameTaskDlg(m_userTaskId);
            dlg.LabelText = TLanguage.GetString(1446);
            dlg.Title = TLanguage.GetString(6870);
            dlg.InputText = Name;
            dlg.ActionText = TLanguage.GetString(187);
            using (dlg)
            {
                dlg.Initialize((Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace)Workspace);
                dlg.Owner = Workspace.ActiveMonitor.Window as Window;
                // A null dialog result counts as a cancel, leaving Name unchanged.
                bool ret = dlg.ShowDialog().GetValueOrDefault();
                if (ret)
                    Name = dlg.InputText;

                // Runs on cancel too, which rebuilds Fields with the unchanged values.
                UpdateFields();

                return ret;
            }
        }

        public override void Move(Guid destinationId, Guid currentTaskGroupLocation)
        {
            var homeService = HomeService;
            if (homeService == null)
                return;
            // Not awaited; the move result is not reported back to the caller.
            homeService.MoveUserTaskAsync(EntityGuid, destinationId, currentTaskGroupLocation).FireAndForget();
        }

        private void UpdateFields()
        {
            // Name, TypeName and LogicalId
            var fields = new List<string>();
            // Order is Name, TypeName and then LogicalId when present. A new list replaces Fields
            // on each call.
            fields.Add(Name);
            fields.Add(TypeName);
            if (this.LogicalId != null)
                fields.Add(this.LogicalId);
            Fields = fields;
        }

        #endregion Methods
    }
}
