// Stand-in for the host workspace's helpers over the tile content builder service (Lantedor.Synergis.Common.Interfaces.Services).
using System;
using System.Windows;
using Lantedor.Synergis.Common.Interfaces.Tiles;

namespace Lantedor.Synergis.Common.Interfaces.Services
{
    public static class TileContentBuilderServiceExtensions
    {
        /// <summary>The drag data of an entity: its id and the tile content built from it by the builders of those kinds; null when no builder handles it.</summary>
        public static DataObject BuildDraggableObject(this ITileContentBuilderService service, Guid entity, DependencyObject dragSource, ContentTypes contentTypes)
        {
            var content = service.Build(entity, contentTypes);
            if (content == null)
                return null;
            var data = new DataObject(typeof(ITileContentGroup), content);
            data.SetData(typeof(Guid), entity);
            return data;
        }
    }
}
