/*
 * Names the start, middle and end positions of a point on an arc.
 */
using Lantedor.Geometry;
using Lantedor.Mapping.Interface;
using Lantedor.Platform.Maps.Items;

namespace Lantedor.Platform.Maps.Common
{
    public enum ArcPointLocation
    {
        Start = 0,
        Middle = 1,
        End = 2
    }
}
