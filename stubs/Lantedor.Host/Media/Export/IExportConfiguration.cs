// Stand-in for the host media stack's settings of one export (Lantedor.Media.Export.IExportConfiguration).

namespace Lantedor.Media.Export
{
    public interface IExportConfiguration
    {
        /// <summary>The absolute URI of the stream to export.</summary>
        string StreamId { get; }

        string FriendlyName { get; }

        /// <summary>The directory connection.</summary>
        object Proxy { get; }

        object NetworkAdapterBinding { get; }

        DateTimeRange TimeRange { get; }

        bool IncludeWatermarks { get; }

        string OutputPath { get; }
    }
}
