// Stand-in for the host platform's way of adding one entity's query data to an entity query (QueryData.Add(guid, data)).
using System;
using System.Collections.Generic;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Sentinel.Common.DataSet.EntityQuery
{
    public static class EntityGuidQueryDataExtensions
    {
        public static void Add(this List<Tuple<Guid, EntityType, ValidFlags>> queryData, Guid entity, EntityGuidQueryData data)
        {
            queryData.Add(Tuple.Create(entity, data.EntityType, data.Flags));
        }

        /// <summary>Whether that entity is already asked for.</summary>
        public static bool ContainsKey(this List<Tuple<Guid, EntityType, ValidFlags>> queryData, Guid entity)
        {
            return queryData.Exists(data => data.Item1 == entity);
        }
    }
}
