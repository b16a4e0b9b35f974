// Stand-in for the host platform's Lantedor.Synergis.Reporting.ProxyReport (a report whose query runs through the datastore proxy).
namespace Lantedor.Synergis.Reporting
{
    public abstract class ProxyReport : ReportBase
    {
    }
}
