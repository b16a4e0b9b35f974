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
        /// <summary>The tile content built from that input by the builders of those kinds (None: any).</summary>
        Lantedor.Synergis.Common.Interfaces.Tiles.ITileContentGroup Build(object input, ContentTypes contentTypes);

        System.Collections.Generic.IList<Lantedor.Synergis.Common.Interfaces.Tiles.ITileContent> BuildSubContents(Guid source, Lantedor.Synergis.Common.Interfaces.Fields.FieldsCollection fields);

        System.Collections.Generic.IList<Lantedor.Synergis.Common.Interfaces.Tiles.ITileContent> BuildSubContents(Guid source, Lantedor.Synergis.Common.Interfaces.Tiles.ITileContentGroup parent, Lantedor.Synergis.Common.Interfaces.Fields.FieldsCollection fields, out Lantedor.Synergis.Common.Interfaces.Tiles.ITileContent current);

        /// <summary>Loads ahead what building those entities' contents will need.</summary>
        void Prefetch(System.Collections.Generic.IEnumerable<Guid> entities, ContentTypes contentTypes = ContentTypes.None);

        /// <summary>The data a drag of that input from that source carries: the content built from it by the builders of
        /// those kinds, or null when nothing is built.</summary>
        System.Windows.DataObject BuildDraggableObject(object input, System.Windows.DependencyObject dragSource, ContentTypes contentTypes);
    }
}
