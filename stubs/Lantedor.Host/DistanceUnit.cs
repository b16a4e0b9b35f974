// Stand-in for the host platform's units of a distance.
namespace Lantedor
{
    public enum DistanceUnit
    {
        Meters,
        Kilometers,
        Feet,
        StatuteMiles,
        EuropeanFoot,
        Yard,
        Millimeter,
        Inch,
        Pixels,
        Foot = Feet,
        Kilometer = Kilometers,
        Meter = Meters,
        Mile = StatuteMiles,
    }
}
