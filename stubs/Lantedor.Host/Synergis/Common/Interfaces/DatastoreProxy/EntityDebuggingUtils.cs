// Stand-in for the host platform's entity trace helpers (Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EntityDebuggingUtils).
using System;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy
{
    public static class EntityDebuggingUtils
    {
        /// <summary>The entity as traces show it: its id in braces (no proxy is at hand to name it).</summary>
        public static string GetDebugDisplayForEntity(Guid entity) => entity.ToString("B");
    }
}
