using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using Lantedor.Epsilon.Common.Interfaces.Tasks;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Workspace.Tasks;

namespace Lantedor.Synergis.Windows.Data.Tasks
{
    /// <summary>
    /// A task of the home page (or a category of tasks): its identity, texts and place in the task tree, and
    /// the children added below it. The workspace hands it the workspace when it is added to the task tree.
    /// </summary>
    public abstract class TaskExtension : ITaskExtension
    {
        private readonly List<ITaskExtension> m_children = new List<ITaskExtension>();

        /// <summary>The workspace, once the task is in the workspace's task tree.</summary>
        public Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace Workspace { get; private set; }

        /// <summary>The workspace's proxy, or null without a workspace.</summary>
        protected IDatastoreProxy Proxy => Workspace?.Proxy;

        public Guid Id { get; protected set; }

        public Guid Category { get; protected set; }

        public int Priority { get; protected set; }

        public string Name { get; protected set; }

        public string Description { get; protected set; }

        public ImageSource Icon { get; protected set; }

        public TechnologyType Technology { get; protected set; }

        public IList<string> SupportedEntityNames { get; protected set; }

        public IList<string> SupportedRoleNames { get; protected set; }

        /// <summary>Whether the task is shown; a task is shown unless a subclass says otherwise.</summary>
        public virtual bool IsVisible => true;

        public abstract bool CanExecute { get; }

        public abstract bool IsValid { get; }

        /// <summary>The name given to a new instance of the task; null for the task's own name.</summary>
        public virtual string DefaultTaskName => Name;

        /// <summary>The task types this extension opens.</summary>
        public abstract List<Guid> TaskTypes { get; }

        public virtual IList<SubTaskExtension> SubTaskExtensions => new List<SubTaskExtension>();

        public virtual IList<string> SupportedCustomItemNames => new List<string>();

        public IList<ITaskExtension> Children => m_children.AsReadOnly();

        public void Initialize(Lantedor.Workspace.IWorkspace workspace)
        {
            Workspace = workspace as Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace;
            foreach (var child in m_children)
            {
                child.Initialize(workspace);
            }
        }

        /// <summary>Opens the task under the given name; false when it could not be opened.</summary>
        public abstract bool Execute(string name);

        /// <summary>Opens the task on one of its sub-tasks; by default the sub-task is ignored.</summary>
        public virtual bool Execute(string name, ISubTaskExtension subTask)
        {
            return Execute(name);
        }

        public void Add(ITaskExtension extension)
        {
            if (extension == null)
            {
                throw new ArgumentNullException(nameof(extension));
            }
            if (Workspace != null)
            {
                extension.Initialize(Workspace);
            }
            m_children.Add(extension);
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
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                foreach (var child in m_children)
                {
                    child.Dispose();
                }
                m_children.Clear();
            }
        }

        public override string ToString()
        {
            return string.Format("{0} ({1})", Name, Id);
        }

        /// <summary>A task is no separator unless a subclass says so.</summary>
        public virtual bool IsSeparator => false;

        public bool HasChildren => m_children.Count > 0;

        /// <summary>A category opens no task type of its own.</summary>
        public virtual bool IsCategory => TaskTypes == null || TaskTypes.Count == 0;

        /// <summary>The tasks below this one (categories and separators left out), depth first.</summary>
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
