// Stand-in for the host platform's entity debugging helpers (Lantedor.Platform.EntityDebuggingUtils): the text that names an entity in diagnostic logs.
using System;

namespace Lantedor.Platform
{
    public static class EntityDebuggingUtils
    {
        /// <summary>The entity as diagnostic logs name it: its id (no directory is asked here, so no name is added).</summary>
        public static string GetDebugDisplayForEntity(this Guid entityGuid, bool includeName = true)
        {
            return "{" + entityGuid + "}";
        }
    }
}
