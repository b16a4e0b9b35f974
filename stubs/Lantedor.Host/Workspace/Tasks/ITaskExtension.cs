// Stand-in for the host workspace's Lantedor.Workspace.Tasks.ITaskExtension: a node of the task tree (a task or a category of tasks).
using System;
using System.Collections.Generic;

namespace Lantedor.Workspace.Tasks
{
    public interface ITaskExtension : IWorkspaceExtension, IDisposable
    {
        Guid Id { get; }

        /// <summary>The id of the parent category; empty for a task at the root.</summary>
        Guid Category { get; }

        IList<ITaskExtension> Children { get; }

        /// <summary>Adds a task below its category (or here when the category is not found).</summary>
        void Add(ITaskExtension extension);

        /// <summary>Removes the child of that id; false when there is none.</summary>
        bool Remove(Guid id);

        /// <summary>The node of that id in this subtree, or null.</summary>
        ITaskExtension GetChild(Guid id);

        /// <summary>Whether the task can be opened now.</summary>
        bool CanExecute { get; }

        /// <summary>Opens the task under that name; false when it did not open.</summary>
        bool Execute(string name);

        /// <summary>Whether the task can be shown and opened in this workspace.</summary>
        bool IsValid { get; }

        /// <summary>Whether the node only separates groups of tasks.</summary>
        bool IsSeparator { get; }

        bool HasChildren { get; }

        /// <summary>Whether the node is a category of tasks (opens no task itself).</summary>
        bool IsCategory { get; }

        /// <summary>Every task of this subtree (categories and separators left out).</summary>
        IEnumerable<ITaskExtension> GetAllTasks();
    }
}
