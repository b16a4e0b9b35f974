/*
 * Parses speed text such as "50 km/h" into a nullable numeric speed and a unit, and orders speeds
 * by converting both sides to km/h before comparing. ParseVehicleSpeed returns a speed with no
 * value unless the text is exactly a number and a unit separated by one space. CompareTo ranks
 * such speeds below any speed that has a value, and relies on AsKmh for the conversion.
 */
using System;
using Lantedor.Synergis.Reporting.AutoVu.Enumerations;

namespace Lantedor.Synergis.Reporting.AutoVu.Items
{
    public class VehicleSpeed : IComparable
    {
        public double? Speed { get; set; }

        public VehicleSpeedUnit Unit { get; set; }

        public static VehicleSpeed ParseVehicleSpeed(string data)
        {
            // Splitting on a single space means "50  km/h" (two spaces) yields three parts and
            // falls through to the empty result; the number is parsed with the current culture.
            string[] parts = data.Split(' ');

            double speed = 0;
            VehicleSpeedUnit unit = VehicleSpeedUnit.Unknown;

            // A parsable number with an unrecognised unit still returns its speed, with the unit
            // left as Unknown.
            if (parts.Length == 2 && double.TryParse(parts[0], out speed))
            {
                if (parts[1].Equals("km/h", StringComparison.InvariantCultureIgnoreCase)) unit = VehicleSpeedUnit.Kmh;
                if (parts[1].Equals("mph", StringComparison.InvariantCultureIgnoreCase)) unit = VehicleSpeedUnit.Mph;

                return new VehicleSpeed { Speed = speed, Unit = unit };
            }

            return new VehicleSpeed();
        }

        public int CompareTo(object obj)
        {
            if (obj == null)
            {
                return 1;
            }
            if (!(obj is VehicleSpeed))
            {
                throw new ArgumentException("obj must be of type " + GetType().Name);
            }
            VehicleSpeed other = obj as VehicleSpeed;

            if (!Speed.HasValue && !other.Speed.HasValue)
            {
                return 0;
            }
            else if (!Speed.HasValue)
            {
                return -1;
            }
            else if (!other.Speed.HasValue)
            {
                return 1;
            }
            else
            {
                // Example: 10 mph becomes 16.09344 km/h and sorts above 16 km/h; an Unknown unit
                // is compared as if it were already km/h.
                return AsKmh().Speed.GetValueOrDefault().CompareTo(other.AsKmh().Speed.GetValueOrDefault());
            }
        }

        public VehicleSpeed AsKmh()
        {
            if (!Speed.HasValue)
            {
                return new VehicleSpeed { Unit = VehicleSpeedUnit.Kmh };
            }

            switch (Unit)
            {
                case VehicleSpeedUnit.Kmh:
                    return this;
                case VehicleSpeedUnit.Mph:
                    // 1.609344 is the number of kilometres in one mile.
                    return new VehicleSpeed { Speed = Speed.Value * 1.609344, Unit = VehicleSpeedUnit.Kmh };
                default:
                    return this;
            }
        }
    }
}
