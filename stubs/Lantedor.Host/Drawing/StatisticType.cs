// Stand-in for the host platform's statistic type (the kind of value a statistic carries).
namespace Lantedor.Drawing
{
    public enum StatisticType
    {
    }
}
