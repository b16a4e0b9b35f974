using Lantedor.Geometry;
using Lantedor.Mapping.Interface;
using System.Collections.Generic;

namespace Lantedor.Platform.Maps.Interfaces
{
    /// <summary>
    /// Represents an abstract that has multiple points
    /// </summary>
	public interface IMultiplePoints
    {
        /// <summary>
        /// Points describing this object.
        /// </summary>
        IList<Coordinate> Points { get; }

        /// <summary>
        /// True when the object falls within or touches the given view area.
        /// </summary>
        bool IsPartOfArea(LatLngRectangle viewArea);
    }
}
