using System;
using Lantedor.Epsilon.Common.Interfaces.Tasks;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Sentinel.Resources;

namespace Lantedor.Synergis.Windows.Data.Tasks
{
    /// <summary>
    /// One sub-task of a task (an entity type or another sub-task value of a configuration task), as the
    /// home page lists it.
    /// </summary>
    public class SubTaskExtension : ISubTaskExtension
    {
        public SubTaskExtension(object subTask)
        {
            SubTask = subTask ?? throw new ArgumentNullException(nameof(subTask));
        }

        public object SubTask { get; }

        /// <summary>Data the task keeps with the sub-task.</summary>
        public object Tag { get; set; }

        /// <summary>The sub-task's text: the text of its enumeration attribute, else its name.</summary>
        public string Name
        {
            get
            {
                var attribute = (SubTask as Enum)?.GetEnumerationAttribute();
                return attribute != null && attribute.ResourceId != 0 ? TLanguage.GetString(attribute.ResourceId) : SubTask.ToString();
            }
        }

        public override string ToString() => Name;
    }
}
