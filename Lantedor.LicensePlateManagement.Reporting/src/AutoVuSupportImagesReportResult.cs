using System.Collections.Generic;
using System.ComponentModel;
using AutoVu.Maps;
using Lantedor.Epsilon.Common.Interfaces.Reporting;
using Lantedor.Sentinel.Common;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.Reporting;
using Lantedor.Synergis.Reporting.AutoVu.Exporting;
using Lantedor.Synergis.Reporting.AutoVu.LazyImageLoading;
using Lantedor.Synergis.Reporting.AutoVu.LazyImageLoading.Factories;
using Lantedor.Threading.Tasks;

namespace Lantedor.Synergis.Reporting.AutoVu
{
    /// <summary>
    ///     Implements a report result base for AutoVu reports that support the loading of images
    ///     after the report was loaded (<see cref="ILazyImageLoadReportResult" />).
    ///     This allow the user to see the grid almost instantly and as the images are loaded in background,
    ///     it displays the grid as before but with the images displayed too.
    /// </summary>
    /// <seealso cref="Lantedor.Synergis.Reporting.AutoVu.AutoVuReportResult" />
    /// <seealso cref="Lantedor.Epsilon.Common.Interfaces.Reporting.ILazyImageLoadReportResult" />
    public abstract class AutoVuSupportImagesReportResult : AutoVuReportResult, ILazyImageLoadReportResult, ILazyImageLoadReportResultData
    {
        protected readonly ILprImageExportManager m_imageExportManager;

        public bool IsFullExport => Report.IsExportFullReport;

        /// <summary>
        ///     Gets the image loader used to load images.
        /// </summary>
        /// <value>
        ///     The image loader.
        /// </value>
        public ILazyImageLoader ImageLoader { get; private set; }
        
        /// <summary>
        ///     Initializes a new instance of the
        ///     <see cref="AutoVuSupportImagesReportResult" />
        ///     class.
        /// </summary>
        /// <param name="imageLoaderFactory">The image loader factory.</param>
        /// <param name="reportFields">The report fields.</param>
        /// <exception cref="System.ArgumentNullException">
        ///     When <paramref name="imageLoaderFactory" />
        ///     or <paramref name="reportFields" />
        ///     are null.
        /// </exception>
        protected AutoVuSupportImagesReportResult(ILprImageLoaderFactory imageLoaderFactory, IFieldCollection reportFields)
        {
            // Both the loader and the export manager are built from this instance and the fields,
            // so neither argument may be null.
            Guard.ArgumentNotNull(imageLoaderFactory, nameof(imageLoaderFactory));
            Guard.ArgumentNotNull(reportFields, nameof(reportFields));

            ImageLoader = imageLoaderFactory.CreateImageLoader(this, reportFields);
            m_imageExportManager = imageLoaderFactory.CreateExportManager(this, reportFields);

            // Unsubscribed in Dispose. The loader and the export manager are owned here and
            // disposed with this result.
            ImageLoader.DataIsMergingChanged += OnIsMergingChanged;
        }
        
        /// <summary>
        ///     Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing">
        ///     <c>true</c> to release both managed and unmanaged resources;
        ///     <c>false</c> to release only unmanaged resources.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                ImageLoader.DataIsMergingChanged -= OnIsMergingChanged;
                ImageLoader.Dispose();
                m_imageExportManager.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Called when the report started. We clear all
        /// pending loads in reports as records will be cleared.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="eventArgs">
        /// The <see cref="System.EventArgs" /> instance containing the event data.
        /// </param>
        protected override void OnReportStarted(object sender, System.EventArgs eventArgs)
        {
            base.OnReportStarted(sender, eventArgs);
            
            // Since the report will reset the rows, we need to cancel 
            // all pending loads related to these rows
            ImageLoader.ClearPendingLoads();
        }
        
        /// <summary>
        ///     When called, we update the "grid" to add or remove lpr number images from the grid.
        /// </summary>
        public override void ApplySorting()
        {
            // The view order has changed, so the visible range is reloaded against the new order.
            base.ApplySorting();
            // We trigger the images reloading.  Note we do NOT wait here.
            // In .NET Frame 4.0 a deadlock is possible if the child thread is blocked by a Dispatcher callback.
            TaskEx.FireAndForget(ImageLoader.ReloadCurrentRangeAsync());
        }
        
        /// <summary>
        /// Converts the rows for printing.
        /// </summary>
        /// <param name="rows">The rows.</param>
        /// <param name="settings">The settings.</param>
        protected override void ConvertRowsForPrinting(IList<RowConversion> rows, ReportPrintSettings settings)
        {
            base.ConvertRowsForPrinting(rows, settings);
            // Printing blocks until the images are set on the converted rows, unlike the
            // fire-and-forget reload used for display.
            TaskEx.WaitSilent(m_imageExportManager.SetImagesAsync(rows, settings.PrintFullImages));
        }

        #region ILazyImageLoadReportResultData Members

        /// <summary>
        /// Gives the image loader the current, sorted view of the grid.
        /// </summary>
        ICollectionView ILazyImageLoadReportResultData.DataView => DataView;

        #endregion
    }
}
