// Stand-in for the host platform's page query of the roles at the root of a partition, by external system.
using System.Collections.Generic;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Sentinel.Common.DataSet.EntityQuery
{
    public class RoleRootEntitiesPageQuery : RootEntitiesPageQuery
    {
        /// <summary>The external systems of the role types asked for.</summary>
        public List<ExternalSystemType> RoleTypes { get; } = new List<ExternalSystemType>();
    }
}
