// Stand-in for the host platform's tile plug-in entity (a map file, a web page or both, shown in a tile).
using System;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public interface IBOTilePlugin : IBOEntity
    {
        TilePluginDisplayMode DisplayMode { get; }

        /// <summary>The map file (Guid.Empty: none).</summary>
        Guid File { get; }

        string Url { get; }

        string Context { get; }

        Guid ContextId { get; }

        /// <summary>The plug-in's large icon as stored (null when it has none).</summary>
        byte[] RawLargeImage { get; }

        /// <summary>The plug-in's small icon as stored (null when it has none).</summary>
        byte[] RawSmallImage { get; }
    }
}
