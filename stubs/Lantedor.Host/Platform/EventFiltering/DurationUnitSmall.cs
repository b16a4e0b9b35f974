// Stand-in for the host platform's unit of a short duration (minutes, hours or days).
namespace Lantedor.Platform.EventFiltering
{
    public enum DurationUnitSmall
    {
        Minute,
        Hour,
        Day,
    }
}
