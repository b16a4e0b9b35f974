// Stand-in for the host platform's measurement systems (System: the one of the computer's regional settings).
namespace Lantedor
{
    public enum MeasurementSystem
    {
        System,
        Metric,
        Imperial,
        US,
    }
}
