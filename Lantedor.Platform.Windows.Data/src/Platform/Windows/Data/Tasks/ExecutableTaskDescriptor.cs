using System;
using Lantedor.Epsilon.Common.Interfaces.Tasks;

namespace Lantedor.Platform.Windows.Data.Tasks
{
    /// <summary>
    /// The descriptor of a task type whose page implements IExecutableTaskPage.
    /// </summary>
    public class ExecutableTaskDescriptor : TaskDescriptor
    {
        public ExecutableTaskDescriptor(Type taskType)
            : base(taskType)
        {
        }
    }
}
