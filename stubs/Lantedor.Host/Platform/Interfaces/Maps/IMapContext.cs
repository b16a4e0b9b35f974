// Stand-in for the host platform's map a view is made for (Lantedor.Platform.Interfaces.Maps.IMapContext).
using System;

namespace Lantedor.Platform.Interfaces.Maps
{
    public interface IMapContext
    {
        Guid MapId { get; }

        bool EditMode { get; }

        Guid MapType { get; }
    }
}
