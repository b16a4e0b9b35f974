// Stand-in for the host platform's units of a unit discovery's unicast period.
namespace Lantedor.VideoSurveillance.Common.Enumerations
{
    public enum UnicastPeriodUnits
    {
        Second,
        Seconds,
        Hours
    }
}
