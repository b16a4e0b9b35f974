/*
 * Shared base for the parking report results. The constructor creates a lazy image loader and an
 * export manager from the factory, and derived results register their image sets on both. The
 * loader's merging-state event is copied into m_isMergingRows. Report start clears pending loads,
 * sorting reloads the visible range in the background, and printing waits for the export manager
 * to set row images. Dispose unhooks the event and disposes both objects.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using Lantedor.Epsilon.Common.Interfaces.Reporting;
using Lantedor.Synergis.Reporting.AutoVu.Exporting;
using Lantedor.Synergis.Reporting.AutoVu.LazyImageLoading.Factories;
using Lantedor.Synergis.Common.Interfaces.Reporting;
using Lantedor.Threading.Tasks;
using Lantedor.Synergis.Reporting.AutoVu.Filters;

namespace Lantedor.Synergis.Reporting.AutoVu
{
    public abstract class ParkingZoneReportResult : AutoVuExportableReportResult, ILazyImageLoadReportResult, ILazyImageLoadReportResultData
    {
        #region Fields

        /// <summary>
        /// Built in the constructor and disposed in Dispose; derived classes register image sets on
        /// it.
        /// </summary>
        protected readonly ILprImageExportManager m_imageExportManager;
        #endregion

        #region Properties

        /// <summary>
        /// Determines if images should be fetched from the database
        /// </summary>
        public bool IsFullExport => Report.IsExportFullReport;

        public ILazyImageLoader ImageLoader { get; }

        #endregion

        #region Constructors

        protected ParkingZoneReportResult(ILprImageLoaderFactory imageLoaderFactory, IFieldCollection reportFields)
        {
            // Both arguments are checked before the loader or manager is created.
            Guard.ArgumentNotNull(imageLoaderFactory, nameof(imageLoaderFactory));
            Guard.ArgumentNotNull(reportFields, nameof(reportFields));

            ImageLoader = imageLoaderFactory.CreateImageLoader(this, reportFields);
            m_imageExportManager = imageLoaderFactory.CreateExportManager(this, reportFields);
            // This handler is removed in Dispose before the loader is disposed.
            ImageLoader.DataIsMergingChanged += OnMergeTableChanged;
        }
        #endregion
        #region Methods

        /// <inheritdoc/>
        protected override void Dispose(bool disposing)
        {
            if(disposing)
            {
                ImageLoader.DataIsMergingChanged -= OnMergeTableChanged;
                ((IDisposable)ImageLoader).Dispose();
                m_imageExportManager.Dispose();
            }

            base.Dispose(disposing);
        }

        protected void OnMergeTableChanged(object sender, bool isMerging)
        {
            // Mirrors the loader's merging state into the base result's merging flag.
            m_isMergingRows = isMerging;
        }

        #endregion
        protected override void OnReportStarted(object sender, EventArgs eventArgs)
        {
            base.OnReportStarted(sender, eventArgs);

            // Loads still pending from the previous run are cleared after the base handler runs.
            ImageLoader.ClearPendingLoads();
        }

        protected override void ConvertRowsForPrinting(IList<RowConversion> rows, ReportPrintSettings settings)
        {
            base.ConvertRowsForPrinting(rows, settings);

            // Printing blocks until the export manager has set images on the rows, at full size
            // when the settings ask for full images.
            m_imageExportManager.SetImagesAsync(rows, settings.PrintFullImages).WaitSilent();
        }

        public override void ApplySorting()
        {
            base.ApplySorting();

            // The reload is not awaited, so sorting returns before the images are reloaded.
            ImageLoader.ReloadCurrentRangeAsync().FireAndForget();
        }

        #region ILazyImageLoadReportResultData

        /// <summary>
        /// Explicit implementation that hands the loader interface the base DataView.
        /// </summary>
        ICollectionView ILazyImageLoadReportResultData.DataView => DataView;

        #endregion
    }
}
