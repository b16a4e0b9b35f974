namespace Lantedor.Synergis.Windows.Data.Converters
{
    /// <summary>
    /// A distance: a value in given units.
    /// </summary>
    public struct Distance
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Distance"/> struct.
        /// </summary>
        /// <param name="value">The value, in <paramref name="units"/>.</param>
        /// <param name="units">The units of the value.</param>
        public Distance(double value, DistanceUnit units)
        {
            Value = value;
            Units = units;
        }

        /// <summary>
        /// Gets the value, in <see cref="Units"/>.
        /// </summary>
        public double Value { get; }

        /// <summary>
        /// Gets the units of the value.
        /// </summary>
        public DistanceUnit Units { get; }
    }
}
