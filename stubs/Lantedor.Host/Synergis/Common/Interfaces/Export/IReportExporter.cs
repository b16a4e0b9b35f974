// Stand-in for the host platform's report exporter contract (the exporter a conversion works for).

namespace Lantedor.Synergis.Common.Interfaces.Export
{
    public interface IReportExporter
    {
    }
}
