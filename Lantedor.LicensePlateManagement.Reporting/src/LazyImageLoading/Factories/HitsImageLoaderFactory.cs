/*
 * Builds the image export manager and the lazy image loader for hit reports, both driven by a
 * HitsImageSetManager that carries the hit read column name. The constructor resolves the image
 * service and workspace once. Each create call then builds a new set manager over the fields it is
 * given, so an export and a loader never share a set manager. Exports also get a
 * PopupExportErrorTracker bound to the same workspace.
 */
using System.Diagnostics.CodeAnalysis;
using Lantedor;
using Lantedor.LicensePlateManagement.Common;
using Lantedor.LicensePlateManagement.Common.Images;
using Lantedor.LicensePlateManagement.Interfaces;
using Lantedor.Synergis.Common.Interfaces.AutoVu;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.Reporting;
using Lantedor.Synergis.Reporting.AutoVu.Exporting;
using Lantedor.Synergis.Reporting.AutoVu.LazyImageLoading.ImageGroups;
using Lantedor.Epsilon.Common.Interfaces.Reporting;
using Lantedor.Epsilon.Common.Interfaces.Workspace;

namespace Lantedor.Synergis.Reporting.AutoVu.LazyImageLoading.Factories
{
    public class HitsImageLoaderFactory : ILprImageLoaderFactory
    {
        #region Private fields
        private readonly string m_hitReadColumn;
        private readonly IAutoVuImageService m_imageService;
        private readonly IDatastoreProxy m_proxy;
        private readonly IWorkspace m_workspace;
        #endregion

        #region Constructors
        public HitsImageLoaderFactory(Lantedor.Workspace.IWorkspace workspace, string hitReadColumn)
        {
            Guard.ArgumentNotNull(workspace, "workspace");
            Guard.ArgumentNotNullOrEmptyString(hitReadColumn, "hitReadColumn");
            // The cast needs the passed workspace to also implement the Epsilon IWorkspace;
            // otherwise construction fails with InvalidCastException before any service is
            // resolved.
            m_workspace = (IWorkspace)workspace;
            m_imageService = workspace.Services.Get<IAutoVuImageService>();
            m_proxy = m_workspace.Proxy;
            m_hitReadColumn = hitReadColumn;
        }
        #endregion

        #region ILprImageLoaderFactory
        public ILprImageExportManager CreateExportManager(IExportableReportResult reportContext, IFieldCollection reportFields)
        {
            // A fresh manager per call, bound to these report fields and the hit read column,
            // decides which columns hold images for this export.
            var imageGroupManager = new HitsImageSetManager(reportFields, m_hitReadColumn);
            var errorTracker = new PopupExportErrorTracker(m_workspace);
            return new LprImageExportManager(reportContext, imageGroupManager, m_imageService, errorTracker);
        }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "Validated by constructor")]
        public ILazyImageLoader CreateImageLoader(ILazyImageLoadReportResultData reportContext, IFieldCollection reportFields)
        {
            var imageGroupManager = new HitsImageSetManager(reportFields, m_hitReadColumn);
            return new LprLazyImageLoader(reportContext, reportFields, m_imageService, imageGroupManager, m_workspace);
        }
        #endregion
    }
}
