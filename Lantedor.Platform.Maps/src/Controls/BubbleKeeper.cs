/*
 * Keeps, for the map given by MapId, a bubble control for each map object view, looked up by view.
 */
using Lantedor.Platform.Interfaces.Maps;
using System;
using System.Collections.Generic;

namespace Lantedor.Platform.Maps.Controls
{
    public class BubbleKeeper
    {
        public Guid MapId { get; set; }

        public Dictionary<IMapObjectView, MapBubbleControl> PreviousBubbles = new Dictionary<IMapObjectView, MapBubbleControl>();
    }
}
