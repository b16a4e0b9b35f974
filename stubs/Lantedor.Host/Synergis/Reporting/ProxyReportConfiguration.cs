// Stand-in for the host platform's Lantedor.Synergis.Reporting.ProxyReportConfiguration (how a proxy report is offered).
namespace Lantedor.Synergis.Reporting
{
    public class ProxyReportConfiguration : DefaultReportConfiguration
    {
    }
}
