// Stand-in for the host workspace's report page (Lantedor.Epsilon.Common.Interfaces.Pages.IReportPage).
namespace Lantedor.Epsilon.Common.Interfaces.Pages
{
    public interface IReportPage
    {
        bool RequiresMappingEngine { get; }

        /// <summary>The report the page shows.</summary>
        Lantedor.Synergis.Reporting.ReportBase Report { get; }
    }
}
