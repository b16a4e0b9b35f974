/*
 * Turns a tile plugin entity into one sub-content chosen by its display mode. Map needs a file and
 * Web needs a URL, Composite always gets a map content, and other entities or modes add nothing.
 * The shown class does not set CurrentTileContent.
 */
using System;
using System.Collections.Generic;
using Lantedor.Synergis.Common;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.Fields;
using Lantedor.Synergis.Common.Interfaces.Tiles;

namespace Lantedor.Synergis.Tiles.Contents.SubContentsBuilders
{
    public sealed class MapSubContentsBuilder : SubContentsBuilderBase
    {
        public override void Build(IBOEntity source, FieldsCollection fields, ref List<ITileContent> contents)
        {
            if (source is IBOTilePlugin plugin)
            {
                switch (plugin.DisplayMode)
                {
                    case TilePluginDisplayMode.Map:
                        if (plugin.File != Guid.Empty)
                        {
                            contents.Add(new MapContent(fields, plugin.EntityGuid));
                        }
                        break;
                    case TilePluginDisplayMode.Web:
                        if (!string.IsNullOrEmpty(plugin.Url))
                        {
                            contents.Add(new WebContent(plugin.EntityGuid));
                        }
                        break;
                    // Unlike the Map case, Composite adds a map content even when the plugin has
                    // no file set.
                    case TilePluginDisplayMode.Composite:
                        contents.Add(new MapContent(fields, plugin.EntityGuid));
                        break;
                }
            }
        }
    }
}
