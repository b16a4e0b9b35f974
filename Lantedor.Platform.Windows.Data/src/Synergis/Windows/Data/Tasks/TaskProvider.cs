using System;
using System.Collections.Generic;
using Lantedor.Synergis.Common.Interfaces.Tasks;

namespace Lantedor.Synergis.Windows.Data.Tasks
{
    /// <summary>
    /// The task types the loaded modules offer (tasks and reports), by task type id, and the sub-types
    /// (e.g. one report of the report task) by sub-type id.
    /// </summary>
    public static class TaskProvider
    {
        private static readonly object s_lock = new object();
        private static readonly Dictionary<Guid, ITaskDescriptor> s_tasks = new Dictionary<Guid, ITaskDescriptor>();
        private static readonly Dictionary<Guid, ITaskDescriptor> s_subTypes = new Dictionary<Guid, ITaskDescriptor>();

        /// <summary>Registers a task type; a task type registered again replaces the former descriptor.</summary>
        public static void RegisterTask(ITaskDescriptor descriptor)
        {
            if (descriptor == null)
            {
                throw new ArgumentNullException(nameof(descriptor));
            }
            lock (s_lock)
            {
                s_tasks[descriptor.Identifier] = descriptor;
            }
        }

        /// <summary>Forgets a task type, only when that descriptor is the registered one.</summary>
        public static void UnregisterTask(ITaskDescriptor descriptor)
        {
            if (descriptor == null)
            {
                throw new ArgumentNullException(nameof(descriptor));
            }
            lock (s_lock)
            {
                if (s_tasks.TryGetValue(descriptor.Identifier, out var registered) && ReferenceEquals(registered, descriptor))
                {
                    s_tasks.Remove(descriptor.Identifier);
                }
            }
        }

        public static void RegisterSubTypes(IDictionary<Guid, ITaskDescriptor> subTypes)
        {
            lock (s_lock)
            {
                foreach (var subType in subTypes)
                {
                    s_subTypes[subType.Key] = subType.Value;
                }
            }
        }

        public static void UnregisterSubTypes(IDictionary<Guid, ITaskDescriptor> subTypes)
        {
            lock (s_lock)
            {
                foreach (var subType in subTypes)
                {
                    if (s_subTypes.TryGetValue(subType.Key, out var registered) && ReferenceEquals(registered, subType.Value))
                    {
                        s_subTypes.Remove(subType.Key);
                    }
                }
            }
        }

        /// <summary>The id of a type of task: the Guid its class declares; <see cref="Guid.Empty"/> when there is no type.</summary>
        public static Guid GetTaskGuid(Type taskType)
        {
            return taskType?.GUID ?? Guid.Empty;
        }

        /// <summary>The descriptor of a task type or sub-type, or null when no module offers it.</summary>
        public static ITaskDescriptor GetTaskDescriptor(Guid taskType)
        {
            lock (s_lock)
            {
                if (s_tasks.TryGetValue(taskType, out var descriptor) || s_subTypes.TryGetValue(taskType, out descriptor))
                {
                    return descriptor;
                }
                return null;
            }
        }

        /// <summary>
        /// The descriptor of a task of that type and sub-type: the sub-type's when a module offers that sub-type,
        /// otherwise the type's; null when neither is offered.
        /// </summary>
        public static ITaskDescriptor GetTaskDescriptor(Guid taskType, Guid taskSubType)
        {
            lock (s_lock)
            {
                if (taskSubType != Guid.Empty && s_subTypes.TryGetValue(taskSubType, out var subTypeDescriptor))
                {
                    return subTypeDescriptor;
                }
                return s_tasks.TryGetValue(taskType, out var descriptor) ? descriptor : null;
            }
        }
    
        /// <summary>The class of a task type or sub-type, or null when no module offers it.</summary>
        public static Type GetTaskType(Guid taskType)
        {
            return GetTaskDescriptor(taskType)?.Type;
        }
    }
}
