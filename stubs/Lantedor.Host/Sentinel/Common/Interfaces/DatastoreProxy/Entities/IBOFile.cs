// Stand-in for the host platform's file entity (a file kept in the directory's file cache).
using System;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

namespace Lantedor.Sentinel.Common.Interfaces.DatastoreProxy.Entities
{
    public interface IBOFile : IBOEntity
    {
        /// <summary>The id of the file in the file cache.</summary>
        Guid CacheGuid { get; }

        /// <summary>What the file is used for.</summary>
        Lantedor.Synergis.Common.Enumerations.FileCacheCategories FileCategory { get; }
    }
}
