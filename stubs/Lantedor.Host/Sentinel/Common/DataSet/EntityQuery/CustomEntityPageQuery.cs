// Stand-in for the host platform's query of custom entities by custom type.
using System;
using System.Collections.Generic;

namespace Lantedor.Sentinel.Common.DataSet.EntityQuery
{
    public class CustomEntityPageQuery
    {
        /// <summary>The custom types whose entities are asked for.</summary>
        public List<Guid> CustomTypes { get; } = new List<Guid>();
    }
}
