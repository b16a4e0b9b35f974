using Lantedor.Epsilon.Common.Interfaces.Reporting;
using Lantedor.Synergis.Common.Interfaces.Reporting;
using Lantedor.Synergis.Reporting.AutoVu.Exporting;

namespace Lantedor.Synergis.Reporting.AutoVu.LazyImageLoading.Factories
{
    /// <summary>Makes the image loader and the image export manager of one kind of report result.</summary>
    public interface ILprImageLoaderFactory
    {
        ILprImageExportManager CreateExportManager(IExportableReportResult reportContext, IFieldCollection reportFields);

        ILazyImageLoader CreateImageLoader(ILazyImageLoadReportResultData reportContext, IFieldCollection reportFields);
    }
}
