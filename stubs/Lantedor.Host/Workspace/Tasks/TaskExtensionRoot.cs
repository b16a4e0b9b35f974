// Stand-in for the host workspace's root of the task tree: it keeps the tasks plug-ins add.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Lantedor.Workspace.Tasks
{
    public class TaskExtensionRoot : ITaskExtension
    {
        private readonly List<ITaskExtension> m_children = new List<ITaskExtension>();
        private IWorkspace m_workspace;

        public Guid Id => Guid.Empty;

        public Guid Category => Guid.Empty;

        /// <summary>The root is the tree of tasks, no task itself: it never opens.</summary>
        public bool CanExecute => false;

        public bool Execute(string name) => false;

        public IList<ITaskExtension> Children => m_children.AsReadOnly();

        public void Initialize(IWorkspace workspace)
        {
            m_workspace = workspace;
        }

        public void Add(ITaskExtension extension)
        {
            if (extension == null)
            {
                throw new ArgumentNullException(nameof(extension));
            }
            if (GetChild(extension.Id) != null)
            {
                throw new ArgumentException("A task with id " + extension.Id + " is already there.", nameof(extension));
            }
            var parent = extension.Category == Guid.Empty ? null : GetChild(extension.Category);
            if (m_workspace != null)
            {
                extension.Initialize(m_workspace);
            }
            if (parent != null)
            {
                parent.Add(extension);
            }
            else
            {
                m_children.Add(extension);
            }
        }

        public bool Remove(Guid id)
        {
            var child = m_children.FirstOrDefault(c => c.Id == id);
            if (child != null)
            {
                m_children.Remove(child);
                return true;
            }
            return m_children.Any(c => c.Remove(id));
        }

        public ITaskExtension GetChild(Guid id)
        {
            foreach (var child in m_children)
            {
                if (child.Id == id)
                {
                    return child;
                }
                var found = child.GetChild(id);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        public void Dispose()
        {
            m_children.Clear();
        }

        /// <summary>The root is no task: it is never shown as one.</summary>
        public bool IsValid => false;

        public bool IsSeparator => false;

        public bool HasChildren => m_children.Count > 0;

        /// <summary>The root is the category of all tasks.</summary>
        public bool IsCategory => true;

        public IEnumerable<ITaskExtension> GetAllTasks()
        {
            foreach (var child in m_children)
            {
                if (!child.IsCategory && !child.IsSeparator)
                {
                    yield return child;
                }
                foreach (var task in child.GetAllTasks())
                {
                    yield return task;
                }
            }
        }
    }
}
