// Stand-in for the host platform's geolocation library (Lantedor.Geolocation): the geographic reference of a map.
namespace Lantedor.Geolocation
{
    public class GeoReference
    {
        /// <summary>The tie points: a point of the map image (logical, 0 to 1) and the place on earth it stands for.</summary>
        public System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<System.Windows.Point, Lantedor.Geometry.Coordinate>> TiePoints { get; }
            = new System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<System.Windows.Point, Lantedor.Geometry.Coordinate>>();

        /// <summary>
        /// Whether the tie points place the image on earth: an affine placement needs three of them whose image points
        /// are not on one line.
        /// </summary>
        public bool IsValid
        {
            get
            {
                for (int i = 0; i < TiePoints.Count; i++)
                    for (int j = i + 1; j < TiePoints.Count; j++)
                        for (int k = j + 1; k < TiePoints.Count; k++)
                        {
                            var a = TiePoints[i].Key; var b = TiePoints[j].Key; var c = TiePoints[k].Key;
                            if (System.Math.Abs((b.X - a.X) * (c.Y - a.Y) - (b.Y - a.Y) * (c.X - a.X)) > double.Epsilon)
                                return true;
                        }
                return false;
            }
        }

        /// <summary>The tie points as "x,y=latitude,longitude" separated by ';', written with the given format provider.</summary>
        public string ToString(System.IFormatProvider provider)
            => string.Join(";", TiePoints.ConvertAll(p => string.Format(provider, "{0},{1}={2},{3}", p.Key.X, p.Key.Y, p.Value.Latitude, p.Value.Longitude)));
    }
}
