using System;

namespace Lantedor.Synergis.Windows.Data.Tasks
{
    /// <summary>
    /// Knows the tasks of the workspace: the id of each type of task.
    /// </summary>
    public static class TaskProvider
    {
        /// <summary>
        /// Gets the id of a type of task: the Guid its class declares (<see cref="System.Runtime.InteropServices.GuidAttribute"/>).
        /// </summary>
        /// <param name="taskType">The type of the task.</param>
        /// <returns>The id of the task; <see cref="Guid.Empty"/> when there is no type.</returns>
        public static Guid GetTaskGuid(Type taskType)
        {
            return taskType?.GUID ?? Guid.Empty;
        }
    }
}
