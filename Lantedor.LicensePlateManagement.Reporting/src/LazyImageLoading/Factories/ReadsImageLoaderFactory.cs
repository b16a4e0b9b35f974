/*
 * Builds the image export manager and the lazy image loader for plate read reports, each over a
 * new ReadsImageSetManager built from the report fields passed to that call. The image service and
 * workspace are resolved once in the constructor and shared by every object the factory creates.
 * Exports also get a PopupExportErrorTracker on the same workspace.
 */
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
    public class ReadsImageLoaderFactory : ILprImageLoaderFactory
    {
        #region Private fields
        private readonly IAutoVuImageService m_imageService;
        private readonly IDatastoreProxy m_proxy;
        private readonly IWorkspace m_workspace;
        #endregion

        #region Constructors
        public ReadsImageLoaderFactory(Lantedor.Workspace.IWorkspace workspace)
        {
            Guard.ArgumentNotNull(workspace, "workspace");
            // The workspace must also implement the Epsilon IWorkspace; otherwise this cast throws
            // InvalidCastException and the factory is never built.
            m_workspace = (IWorkspace)workspace;
            m_imageService = workspace.Services.Get<IAutoVuImageService>();
            m_proxy = m_workspace.Proxy;
        }
        #endregion

        #region ILprImageLoaderFactory implementation
        public ILprImageExportManager CreateExportManager(IExportableReportResult reportContext, IFieldCollection reportFields)
        {
            var imageGroupManager = new ReadsImageSetManager(reportFields);
            var errorTracker = new PopupExportErrorTracker(m_workspace);
            return new LprImageExportManager(reportContext, imageGroupManager, m_imageService, errorTracker);       
        }

        /// <summary>
        /// No hit read column is needed here, because ReadsImageFieldSet takes the plate read
        /// straight from its own column.
        /// </summary>
        public ILazyImageLoader CreateImageLoader(ILazyImageLoadReportResultData reportContext, IFieldCollection reportFields)
        {
            var imageGroupManager = new ReadsImageSetManager(reportFields);
            return new LprLazyImageLoader(reportContext, reportFields, m_imageService, imageGroupManager, m_workspace);
        }
        #endregion
    }
}
