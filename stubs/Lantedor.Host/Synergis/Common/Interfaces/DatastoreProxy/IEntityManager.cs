// Stand-in for the host platform's datastore entity manager.
using System;
using Lantedor.Sentinel.Common.DataSet.EntityQuery;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy
{
    public interface IEntityManager
    {
        void ExecuteEntityQuery(EntityGuidQuery query);
    }
}
