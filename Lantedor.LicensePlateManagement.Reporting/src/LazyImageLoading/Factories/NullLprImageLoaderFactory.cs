/*
 * Satisfies ILprImageLoaderFactory without touching the report: both methods ignore their
 * arguments and return fresh NullImageExportManager and NullLazyImageLoader instances, so callers
 * always receive an object.
 */
using Lantedor.Synergis.Common.Interfaces.Reporting;
using Lantedor.Synergis.Reporting.AutoVu.Exporting;
using Lantedor.Epsilon.Common.Interfaces.Reporting;

namespace Lantedor.Synergis.Reporting.AutoVu.LazyImageLoading.Factories
{
    class NullLprImageLoaderFactory : ILprImageLoaderFactory
    {
        public ILprImageExportManager CreateExportManager(IExportableReportResult reportContext, IFieldCollection reportFields)
        {
            return new NullImageExportManager();
        }

        public ILazyImageLoader CreateImageLoader(ILazyImageLoadReportResultData reportContext, IFieldCollection reportFields)
        {
            return new NullLazyImageLoader();
        }
    }
}
