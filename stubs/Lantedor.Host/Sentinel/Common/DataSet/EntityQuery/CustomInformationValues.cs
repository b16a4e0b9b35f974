// Stand-in for the host platform's parts of a custom entity's custom information an entity query can ask for.
using System;

namespace Lantedor.Sentinel.Common.DataSet.EntityQuery
{
    [Flags]
    public enum CustomInformationValues
    {
        None = 0,
        Fields = 1,
        Values = 2,
        All = Fields | Values,
    }
}
