// Stand-in for the host platform's entity query kind.
using System;

namespace Lantedor.Sentinel.Common.DataSet.EntityQuery
{
    public enum EntityQueryType
    {
        View = 0,
        Edit,
    }
}
