// Stand-in for the host workspace's tile content builder service.
using System;
using Lantedor.Synergis.Common.Interfaces.Contents;
using Lantedor.Workspace.Services;

namespace Lantedor.Synergis.Common.Interfaces.Services
{
    public interface ITileContentBuilderService : IService
    {
        void Register(IContentBuilderExtension builder);

        void Unregister(IContentBuilderExtension builder);

        /// <summary>The tile content built from that input (an entity, a layout...), or null when no builder handles it.</summary>
        Lantedor.Synergis.Common.Interfaces.Tiles.ITileContentGroup Build(object input);
    }
}
