// Stand-in for the host platform's Lantedor.Epsilon.Common.Interfaces.Reporting.ILazyImageLoadReportResult (a report result whose images load on demand).
namespace Lantedor.Epsilon.Common.Interfaces.Reporting
{
    public interface ILazyImageLoadReportResult
    {
        ILazyImageLoader ImageLoader { get; }
    }
}
