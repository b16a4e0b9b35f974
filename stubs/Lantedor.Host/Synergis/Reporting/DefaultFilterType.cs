// Stand-in for the host platform's Lantedor.Synergis.Reporting.DefaultFilterType (how a drill-down sets the report's filter on the entity).
namespace Lantedor.Synergis.Reporting
{
    public enum DefaultFilterType
    {
        Filter,
        Display
    }
}
