// Stand-in for the host platform's builder of tile contents.
using System;
using Lantedor.Workspace;
using Lantedor.Synergis.Common.Interfaces.Services;

namespace Lantedor.Synergis.Common.Interfaces.Contents
{
    public interface IContentBuilderExtension : IWorkspaceExtension
    {
        /// <summary>The kinds of content it builds.</summary>
        ContentTypes ContentTypes { get; }

        /// <summary>The content built from that input, or null when it does not handle it.</summary>
        Lantedor.Synergis.Common.Interfaces.Tiles.ITileContentGroup Build(object input);

        /// <summary>The contents built under the source entity (never null); current is the one to show first.</summary>
        System.Collections.Generic.IList<Lantedor.Synergis.Common.Interfaces.Tiles.ITileContent> BuildSubContents(Guid source, Lantedor.Synergis.Common.Interfaces.Tiles.ITileContentGroup parent, Lantedor.Synergis.Common.Interfaces.Fields.FieldsCollection fields, out Lantedor.Synergis.Common.Interfaces.Tiles.ITileContent current);

        /// <summary>Adds to the query what building the entity's contents will need.</summary>
        void FillPrefetchQuery(Lantedor.Sentinel.Common.Interfaces.ReportQuery.IEntityQuery query, Guid entity, int queryId);
    }
}
