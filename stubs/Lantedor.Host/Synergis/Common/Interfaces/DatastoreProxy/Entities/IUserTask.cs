// Stand-in for the host platform's Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IUserTask (a saved task: its type and serialized page).
using System;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public interface IUserTask
    {
        Guid Guid { get; }

        string Name { get; set; }

        /// <summary>The folder of the task in the home page.</summary>
        string Path { get; }

        Guid TaskType { get; set; }

        Guid TaskSubType { get; set; }

        /// <summary>The serialized page.</summary>
        string Context { get; set; }

        /// <summary>The folder (task group) the task is in; empty at the root.</summary>
        Guid Parent { get; }
    }
}
