namespace Lantedor.Synergis.Windows.Data.Converters
{
    /// <summary>
    /// The units a distance is given in.
    /// </summary>
    public enum DistanceUnit
    {
        /// <summary>Meters.</summary>
        Meters,

        /// <summary>Feet.</summary>
        Feet,

        /// <summary>European (Rhineland) feet.</summary>
        EuropeanFoot,

        /// <summary>Yards.</summary>
        Yard,

        /// <summary>Millimeters.</summary>
        Millimeter,

        /// <summary>Inches.</summary>
        Inch,

        /// <summary>Screen pixels.</summary>
        Pixels,
    }
}
