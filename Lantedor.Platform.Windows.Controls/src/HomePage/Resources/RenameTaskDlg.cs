/*
 * Input dialog that renames one stored user task, identified by the Guid given at construction.
 * Initialize must run before ExecuteAction, because it resolves the page service and builds the
 * task helper that ExecuteAction reads. On confirm, another task at the same path with the typed
 * name and the same type and subtype triggers a question box. Accepting deletes that other task
 * and then renames this one; cancelling changes neither.
 */
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Interfaces.Services;
using Lantedor.Synergis.Windows.Data.Tasks;
using Lantedor.Windows.Controls;
using System;
using System.Linq;

namespace Lantedor.Platform.Windows.Controls.HomePage.Resources
{
    /// <summary>
    /// Rename a task and update the UI
    /// </summary>
    public sealed class RenameTaskDlg : InputDlg
    {
        #region Private Members

        private readonly Guid m_taskId;
        /// <summary>
        /// Null until Initialize runs, and ExecuteAction dereferences it without a check.
        /// </summary>
        private UserTaskHelper m_userTaskHelper;
        /// <summary>
        /// May be null if the workspace has no IPageService; the delete and rename calls below are
        /// then skipped.
        /// </summary>
        private IPageService m_pageService;

        #endregion

        #region Constructors
        /// <summary>
        /// Standard constructor
        /// </summary>
        /// <param name="taskId">Unique identifier of the task to rename.</param>
        public RenameTaskDlg(Guid taskId)
        {
            m_taskId = taskId;
        }
        #endregion

        #region Public Methods

        /// <inheritdoc />
        public override void Initialize(IWorkspace workspace)
        {
            base.Initialize(workspace);
            m_pageService = workspace.Services.Get<IPageService>();
            m_userTaskHelper = new UserTaskHelper(workspace);
        }
        #endregion

        #region Helpers
        /// <inheritdoc />
        protected override void ExecuteAction()
        {
            // An unknown Guid makes the whole action a no-op, and base.ExecuteAction is not
            // reached.
            var task = m_userTaskHelper.GetTask(m_taskId);
            if (task != null)
            {
                // Continue trying to modify the task
                var tasksGuidAtSamePath = m_userTaskHelper.GetTasksAtSamePath(m_taskId);
                // The task's own Guid is excluded, so typing its current name is not a conflict;
                // the name, TaskType and TaskSubType must all match.
                var existingTask = tasksGuidAtSamePath.FirstOrDefault(other => other.Guid != m_taskId && other.Name == InputText && other.TaskType == task.TaskType && other.TaskSubType == task.TaskSubType);
                if (existingTask != null)
                {
                    var messageBoxResult = Lantedor.Windows.Controls.EmoMessageBox.Show(TLanguage.GetString(3349), string.Empty, TLanguage.GetString(3371), TLanguage.GetString(1967), EmoMessageBoxImage.Question, EmoMessageBoxInput.Cancel);
                    if (messageBoxResult.Input == EmoMessageBoxInput.Cancel)
                    {
                        // Returning here also skips base.ExecuteAction, so the dialog's base
                        // completion step does not run.
                        return;
                    }
                    else
                    {
                        // The other task is deleted before the rename, so the two names never
                        // coexist.
                        m_pageService?.DeleteTask(existingTask.Guid);
                    }
                }

                m_pageService?.RenameTask(m_taskId, InputText);

                // Runs after the rename even when the page service is null.
                base.ExecuteAction();
            }
        }

        #endregion
    }
}
