// Stand-in for the host platform's map panel context (Lantedor.Platform.Interfaces.Maps.IMapPanelContext): the map
// and view area a panel's action was started for.
using System;
using Lantedor.Mapping.Interface;

namespace Lantedor.Platform.Interfaces.Maps
{
    public interface IMapPanelContext
    {
        LatLngRectangle ViewArea { get; }

        Guid MapId { get; }

        Guid MapType { get; }
    }
}
