// Stand-in for the host platform's parts of a map object that can change (Lantedor.Platform.Interfaces.Maps.MapObjectValidFlags).
using System;

namespace Lantedor.Platform.Interfaces.Maps
{
    [Flags]
    public enum MapObjectValidFlags
    {
        None = 0,
        Position = 1,
        Dimensions = 2,
        Image = 4,
        Link = 8,
        Data = 16,
        FieldOfView = 32,
        All = Position | Dimensions | Image | Link | Data | FieldOfView,
    }
}
