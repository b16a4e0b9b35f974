// Stand-in for the host workspace's entity browser service.
using System;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Workspace.Services;

namespace Lantedor.Synergis.Common.Interfaces.Services
{
    public interface IEntityBrowserService : IService
    {
        void RegisterItem(EntityType entityType, Type itemType);

        void UnregisterItem(Type itemType);

        /// <summary>The item type registered for an entity type (null when none is).</summary>
        Type GetItemType(EntityType entityType);
    }
}
