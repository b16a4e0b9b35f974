// Stand-in for the host platform's entity helpers.
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

namespace Lantedor.Platform.Common.Core
{
    public static class EntityHelper
    {
        /// <summary>The name of the entity as shown to the user.</summary>
        public static string GetFullEntityName(IDatastoreProxy proxy, IBOEntity entity) => entity.Name;
    }
}
