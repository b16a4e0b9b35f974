// Stand-in for SharpKml.Dom.CoordinateCollection (SharpKml.Core package, not served): the coordinates of a line or ring.
using System.Collections.Generic;
using SharpKml.Base;

namespace SharpKml.Dom
{
    public sealed class CoordinateCollection : List<Vector>
    {
        public CoordinateCollection()
        {
        }

        public CoordinateCollection(IEnumerable<Vector> points)
            : base(points)
        {
        }
    }
}
