// Stand-in for the host platform's Lantedor.Epsilon.Common.Interfaces.Reporting.ILazyImageLoadReportResultData (the rows an image loader fills).
using System.ComponentModel;
using System.Data;

namespace Lantedor.Epsilon.Common.Interfaces.Reporting
{
    public interface ILazyImageLoadReportResultData
    {
        DataTable Data { get; }

        ICollectionView DataView { get; }

        /// <summary>Whether the whole report is being exported (images are then fetched by the export).</summary>
        bool IsFullExport { get; }
    }
}
