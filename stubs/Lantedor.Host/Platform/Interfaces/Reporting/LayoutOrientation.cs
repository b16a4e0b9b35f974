// Stand-in for the host platform's Lantedor.Platform.Interfaces.Reporting.LayoutOrientation (page orientation of a printed report).
namespace Lantedor.Platform.Interfaces.Reporting
{
    public enum LayoutOrientation
    {
        Portrait,
        Landscape
    }
}
