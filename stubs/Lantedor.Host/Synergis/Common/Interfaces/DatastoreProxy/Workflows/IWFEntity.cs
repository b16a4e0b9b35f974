// Stand-in for the host platform's entity workflow: reads entities of the directory.
using System;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Workflows
{
    public interface IWFEntity
    {
        /// <summary>The entity of that Guid when it is a T, else null.</summary>
        T GetEntity<T>(Guid entity) where T : class, IBOEntity;
    }
}
