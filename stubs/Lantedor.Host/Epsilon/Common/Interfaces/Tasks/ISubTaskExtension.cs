// Stand-in for the host platform's Lantedor.Epsilon.Common.Interfaces.Tasks.ISubTaskExtension (one sub-task of a task, e.g. one entity type of a configuration task).
using System;

namespace Lantedor.Epsilon.Common.Interfaces.Tasks
{
    public interface ISubTaskExtension
    {
        /// <summary>The sub-task: an enum value (entity type or other sub-task item).</summary>
        object SubTask { get; }

        /// <summary>Data the task keeps with the sub-task (e.g. the page's SubTask).</summary>
        object Tag { get; set; }
    }
}
