namespace Lantedor.Synergis.Reporting.AutoVu.Exporting
{
    using Lantedor.Diagnostics.Logging;
    using Lantedor.LicensePlateManagement.Common.Exceptions;
    using Lantedor.LicensePlateManagement.Common.Images;
    using Lantedor.Synergis.Common.Interfaces.AutoVu;
    using Lantedor.Synergis.Reporting.AutoVu.LazyImageLoading.ImageGroups;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;

    /// <summary>
    /// This class is used to manage license plate images registered to a cell logic export.
    /// The instance of this class will be registered to the cell logic.
    /// It will be called asynchronously by the cell logic and during the export of each page. This means that this
    /// class may be called multiple times and concurrently.
    /// </summary>
    /// <remarks>
    /// WARNING: Because the class is called asynchronously, these calls may occur after the export has finished.
    /// This is because the cell logic does not wait until the export logic has finished calling this manager.
    /// </remarks>
    public class LprImageExportManager : ILprImageExportManager
    {
        private readonly ILprExportErrorTracker m_errorTracker;
        private readonly IExportableReportResult m_exportableResult;
        private readonly IAutoVuImageService m_imageService;
        private readonly ILprImageSetManager m_imageSetManager;
        private readonly ILogger m_logger;
        private bool m_disposed;

        /// <summary>
        /// Gets a value indicating whether there are any fields that are currently visible
        /// which can be exported.
        /// </summary>
        /// <returns>True if there are exportable image fields visible. False otherwise.</returns>
        public bool HasExportableFields => m_imageSetManager.HasVisibleFields;

        /// <summary>
        /// Initializes a new instance of the <see cref="LprImageExportManager"/> class.
        /// </summary>
        /// <param name="exportableResult">The exportable result to be provided by the AutoVU backend.</param>
        /// <param name="imageSetManager">The image set manager.</param>
        /// <param name="imageService">The image exporter.</param>
        /// <param name="errorTracker">The export error tracker.</param>
        public LprImageExportManager(
            IExportableReportResult exportableResult,
            ILprImageSetManager imageSetManager,
            IAutoVuImageService imageService,
            ILprExportErrorTracker errorTracker)
        {
            Guard.ArgumentNotNull(exportableResult, nameof(exportableResult));
            Guard.ArgumentNotNull(imageService, nameof(imageService));
            Guard.ArgumentNotNull(imageSetManager, nameof(imageSetManager));
            Guard.ArgumentNotNull(errorTracker, nameof(errorTracker));

            m_imageService = imageService;
            m_exportableResult = exportableResult;
            m_imageSetManager = imageSetManager;
            m_errorTracker = errorTracker;

            // Events are subscribed here and unsubscribed only in Dispose; the error tracker is
            // reset on ExportStarted and shown on ExportCompleted.
            m_logger = GlobalLogManager.CreateInstanceLogger(this);

            m_exportableResult.ExportStarted += OnExportStarted;
            m_exportableResult.ConversionStarted += OnConversionStarted;
            m_exportableResult.ExportCompleted += OnExportCompleted;
        }

        /// <summary>
        /// Disposes the manager.
        /// </summary>
        public void Dispose()
        {
            // Dispose may be called more than once; the guard keeps the handlers from being
            // removed twice.
            if (m_disposed)
            {
                return;
            }

            m_exportableResult.ExportStarted -= OnExportStarted;
            m_exportableResult.ConversionStarted -= OnConversionStarted;
            m_exportableResult.ExportCompleted -= OnExportCompleted;
            m_disposed = true;
        }

        private void OnConversionStarted(object sender, ConversionStartedEventargs conversionStartedEventargs)
        {
            m_logger.Debug?.Trace($"OnConversionStarted {conversionStartedEventargs.Total} rows");
        }

        private void OnExportCompleted(object sender, EventArgs eventArgs)
        {
            m_logger.Debug?.Trace("OnExportCompleted");
            // Only errors recorded before this event can appear in the popup. SetImagesAsync calls
            // that finish after completion still set the tracker, but they are not shown until
            // another export completes.
            m_errorTracker.Display();
        }

        private void OnExportStarted(object sender, EventArgs eventArgs)
        {
            m_logger.Debug?.Trace("OnExportStarted");
            m_errorTracker.Reset();
        }

        /// <summary>
        /// Registers an image set that a row in the report can contain.
        /// </summary>
        /// <param name="plateReadField">The plate read field.</param>
        /// <param name="lprImageField">The LPR image field.</param>
        /// <param name="contextImageField">The context image field.</param>
        public void RegisterImageSet(
        string plateReadField,
            string lprImageField,
            string contextImageField)
        {
            m_imageSetManager.RegisterImageSet(plateReadField, lprImageField, contextImageField);
        }

        /// <summary>
        /// Registers an image set that a row in the report can contain.
        /// </summary>
        /// <param name="plateReadField">The plate read field.</param>
        /// <param name="lprImageField">The LPR image field.</param>
        /// <param name="contextImageField">The context image field.</param>
        /// <param name="tireOrOverviewImageField">The tire / overview image field</param>
        public void RegisterImageSet(
        string plateReadField,
            string lprImageField,
            string contextImageField,
            string tireOrOverviewImageField)
        {
            m_imageSetManager.RegisterImageSet(plateReadField, lprImageField, contextImageField, tireOrOverviewImageField);
        }

        /// <summary>
        /// Retrieves images associated to the rows and sets them to be exportable in the report.
        /// </summary>
        /// <param name="rows">The rows to set the images.</param>
        /// <param name="queryHighRes">A flag to query high quality images during export 
        /// (higher resolution but larger in file size)</param>
        /// <exception cref="ImageReportQueryFailedException" />
        public async Task SetImagesAsync(ICollection<ReportResultBase.RowConversion> rows, bool queryHighRes)
        {
            Guard.ArgumentNotNull(rows, nameof(rows));

            // Without visible image fields there is nothing to query, so the image service is
            // never called and rows keep no images.
            if (!HasExportableFields)
            {
                m_logger.Info?.Trace($"Skipping image export for {rows.Count} rows " +
                                     $"because no image fields are currently visible");
                return;
            }

            m_logger.Info?.Trace($"Preparing to export images for {rows.Count} rows");

            try
            {
                // One row can produce several PlateReadInfo entries, one for each registered image
                // set. For example, 10 rows with 2 sets give up to 20 entries in a single image
                // query.
                IEnumerable<Lantedor.LicensePlateManagement.Interfaces.PlateReadInfo> plateReadInfos = rows
                    .SelectMany(r => m_imageSetManager.ExtractPlateReadInfo(r.Row));
                // ConfigureAwait(false) lets FillRows run on a pool thread. Nothing after the
                // await needs the UI thread.
                ICollection<LprImageData> results = await m_imageService
                    .GetImagesAsync(plateReadInfos.ToList(), queryHighRes).ConfigureAwait(false);
                FillRows(results, rows);
            }
            catch (ImageReportQueryFailedException e)
            {
                // A failed image query leaves the tracker at None, so no popup is shown. The rows
                // are simply exported without their images.
                m_errorTracker.ExportError = LprExportError.None;
                m_logger.Warning?.Trace(e, $"Failed to get images for ({rows.Count} rows). " +
                                           $"Some images in the export may be missing.");
            }
            catch (TimeoutException e)
            {
                // Concurrent page calls share one tracker, so the last failure to be recorded is
                // the one shown.
                m_errorTracker.ExportError = LprExportError.ImageQueryTimeout;

                m_logger.Warning?.Trace(e, $"Query timed out while trying to retrieve images to export " +
                                                     $"({rows.Count} rows)");
            }
            catch (Exception e)
            {
                m_errorTracker.ExportError = LprExportError.UnknownError;
                m_logger.Error?.Trace(e, $"Unexpected error occurred while trying to export images " +
                                         $"({rows.Count} rows)");
            }
        }

        private void FillRows(
            ICollection<LprImageData> imageResults,
            ICollection<ReportResultBase.RowConversion> rows)
        {
            // ToDictionary throws if two results share an ImageKey. That exception reaches the
            // general catch and is recorded as UnknownError.
            var results = imageResults
                .ToDictionary(image => image.ImageKey);

            // Each row is matched against every registered image set. Sets for which the row gives
            // no PlateReadInfo are skipped.
            foreach (var conversion in rows)
            {
                foreach (ILprImageFieldSet imageSetter in m_imageSetManager.ImageFieldSets)
                {
                    Lantedor.LicensePlateManagement.Interfaces.PlateReadInfo plateReadInfo =
                        imageSetter.GetPlateReadInfo(conversion.Row);
                    if (plateReadInfo is null)
                    {
                        continue;
                    }

                    // A key that the service did not return leaves that row's image fields unset
                    // and only logs a warning, so the rest of the export continues.
                    if (!results.ContainsKey(plateReadInfo.ImageKey))
                    {
                        m_logger.Warning?.Trace($"Failed to find images for {plateReadInfo}");
                        continue;
                    }

                    imageSetter.SetImages(conversion, results[plateReadInfo.ImageKey]);
                }
            }
        }
    }
}
