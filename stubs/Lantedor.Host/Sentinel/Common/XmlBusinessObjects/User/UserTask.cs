// Stand-in for the host platform's Lantedor.Sentinel.Common.XmlBusinessObjects.User.UserTask (a private task kept in the user's layouts).
using System;
using System.Xml.Serialization;
using Lantedor.Synergis.Common.Interfaces;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

namespace Lantedor.Sentinel.Common.XmlBusinessObjects.User
{
    [Serializable]
    public class UserTask : IUserTask
    {
        public Guid Guid { get; set; }

        public string Name { get; set; }

        public string Path { get; set; }

        public Guid TaskType { get; set; }

        public Guid TaskSubType { get; set; }

        public string Context { get; set; }

        /// <summary>A new private task with a new id, at the root.</summary>
        public static UserTask Create(string name, Guid type, Guid subType, string context)
        {
            return new UserTask { Guid = Guid.NewGuid(), Name = name, Path = string.Empty, TaskType = type, TaskSubType = subType, Context = context };
        }

        public Guid Parent { get; set; }

        /// <summary>The task's logical id, when it has one.</summary>
        public int? LogicalId { get; set; }
    }
}
