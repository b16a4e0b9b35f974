// Stand-in for the host platform's datastore proxy (the role's gateway to the directory's entities).
using System;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy
{
    public interface IDatastoreProxy
    {
        Guid ApplicationGuid { get; }
        IEntityManager EntityManager { get; }
        /// <summary>The cache of files (pictures, sounds) the directory holds.</summary>
        IFileCacheManager FileCacheManager { get; }
        IAlarmManager AlarmManager { get; }
    }
}
