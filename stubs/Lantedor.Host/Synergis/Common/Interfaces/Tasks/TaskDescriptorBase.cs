// Stand-in for the host platform's Lantedor.Synergis.Common.Interfaces.Tasks.TaskDescriptorBase (a task type described from its attributes).
using System;
using System.Windows.Media;

namespace Lantedor.Synergis.Common.Interfaces.Tasks
{
    public abstract class TaskDescriptorBase
    {
        protected TaskDescriptorBase(Type type)
        {
            Type = type ?? throw new ArgumentNullException(nameof(type));
        }

        public Type Type { get; }

        public Guid Identifier { get; protected set; }

        public Guid Category { get; protected set; }

        public int Order { get; protected set; }

        public string Name { get; protected set; }

        public string Description { get; protected set; }

        public ImageSource Icon { get; protected set; }

        public ImageSource Thumbnail { get; protected set; }

        public virtual bool IsVisible => true;

        /// <summary>Reads the task's attributes.</summary>
        public virtual void Initialize()
        {
            ExtractTaskAttribute();
        }

        protected abstract void ExtractTaskAttribute();
    }
}
