/*
 * Loads plate-read images for the report rows in a requested range on demand, and frees the images
 * of rows outside it. LoadRangeAsync builds a padded range and registers its unloaded plate reads
 * as a pending request. It then fetches their images from the image service. If the request is
 * still pending, it merges the images into the rows through the image set manager and refreshes
 * the DataTable and view on the workspace dispatcher. ClearPendingLoads cancels in-flight requests
 * by emptying the lookup, and field changes re-run the last loaded range. The full-size image flag
 * is read at construction and refreshed by a workspace option callback.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using Lantedor.Diagnostics.Logging;
using Lantedor.Epsilon.Common.Interfaces.Reporting;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.LicensePlateManagement.Common.Images;
using Lantedor.LicensePlateManagement.Interfaces;
using Lantedor.Synergis.Common.Interfaces.AutoVu;
using Lantedor.Synergis.Common.Interfaces.Export;
using Lantedor.Synergis.Common.Interfaces.Reporting;
using Lantedor.Synergis.Reporting.AutoVu.Helpers;
using Lantedor.Synergis.Reporting.AutoVu.LazyImageLoading.ImageGroups;
using Lantedor.Synergis.Reporting.AutoVu.LazyImageLoading.LoadingRanges;
using Lantedor.Threading;
using Lantedor.Threading.Tasks;
using Lantedor.Workspace.Options;

namespace Lantedor.Synergis.Reporting.AutoVu.LazyImageLoading
{
    public class LprLazyImageLoader : Epsilon.Common.Interfaces.Reporting.ILazyImageLoader, IDisposable
    {
        #region Fields

        private readonly IAutoVuImageService m_imageService;
        private readonly ILprImageSetManager m_imageSetManager;
        private readonly ILogger m_logger;
        private readonly ILazyLoadRequestLookup m_pendingImageQueries;
        private readonly ILazyImageLoadReportResultData m_reportContext;
        private readonly IFieldCollection m_reportFields;
        private readonly IWorkspace m_workspace;

        /// <summary>
        /// The merging lock covers the pending check, the merge and the last-range update as one
        /// step; the pending-request lock covers adding and removing lookup entries.
        /// </summary>
        private readonly object m_mergingImagesSyncRoot = new object();
        private readonly object m_pendingRequestSyncRoot = new object();

        /// <summary>
        /// Null until a merge completes and again after ClearPendingLoads; ReloadCurrentRangeAsync
        /// reuses its original indices.
        /// </summary>
        private ILazyLoadingRange m_lastLoadedRange;

        #endregion

        #region Properties

        public ILazyLoadingRange CurrentRange => m_lastLoadedRange;

        public DataTable Data => m_reportContext.Data;

        public ICollectionView DataView => m_reportContext.DataView;

        public bool IsFullSizedReportImagesEnabled { get; private set; }

        /// <summary>
        /// Loading is skipped when there are no rows, when no image field is visible, or when the
        /// whole report is being exported.
        /// </summary>
        public bool IsLazyLoadingDisabled =>
            Data == null || Data.Rows.Count == 0 || !m_imageSetManager.HasVisibleFields || m_reportContext.IsFullExport;

        #endregion

        #region Events

        public event EventHandler<bool> DataIsMergingChanged;

        #endregion

        #region Constructor

        public LprLazyImageLoader(ILazyImageLoadReportResultData reportContext,
            IFieldCollection reportFields,
            IAutoVuImageService imageService,
            ILprImageSetManager imageSetManager,
            IWorkspace workspace)
        {
            Guard.ArgumentNotNull(reportContext, nameof(reportContext));
            Guard.ArgumentNotNull(reportFields, nameof(reportFields));
            Guard.ArgumentNotNull(imageService, nameof(imageService));
            Guard.ArgumentNotNull(imageSetManager, nameof(imageSetManager));
            Guard.ArgumentNotNull(workspace, nameof(workspace));

            m_reportContext = reportContext;
            m_reportFields = reportFields;
            m_imageService = imageService;
            m_imageSetManager = imageSetManager;
            m_pendingImageQueries = new LazyLoadRequestLookup();
            m_workspace = workspace;
            m_logger = GlobalLogManager.CreateInstanceLogger(this);
            m_reportFields.Modified += OnReportFieldsModified;

            // The callback registered here is removed in Dispose with the same method, so the flag
            // tracks the AutoVu option while the loader is alive.
            IsFullSizedReportImagesEnabled = FullSizeReportImagesHelper.IsFullSizeReportImagesEnabled(m_workspace);
            ((IDependencyPropertyContainer)((Lantedor.Workspace.IWorkspace)m_workspace).Options["AutoVu"])?.RegisterPropertyChangedCallback(
                "IsHighResImagesEnabled",
                GetIsFullSizedReportImagesEnabled);
        }

        #endregion

        #region Event Handlers

        private void OnReportFieldsModified(object sender, EventArgs eventArgs)
        {
            // Not awaited, so the Modified event returns at once; LoadRangeAsync logs its own
            // failures.
            ReloadCurrentRangeAsync().FireAndForget();
        }

        #endregion

        #region Public Methods

        public void Dispose()
        {
            m_reportFields.Modified -= OnReportFieldsModified;

            ((IDisposable)m_logger)?.Dispose();
            ((IDependencyPropertyContainer)((Lantedor.Workspace.IWorkspace)m_workspace).Options["AutoVu"])?.UnregisterPropertyChangedCallback(
                "IsHighResImagesEnabled", GetIsFullSizedReportImagesEnabled);
        }

        public void ClearPendingLoads()
        {
            lock (m_mergingImagesSyncRoot)
            {
                m_pendingImageQueries.Clear();
                // Clearing the lookup makes any request still awaiting images fail its pending
                // check and discard its results.
                m_lastLoadedRange = null;
            }
        }

        public async Task LoadRangeAsync(int startIndex, int endIndex)
        {
            if (IsLazyLoadingDisabled)
            {
                return;
            }

            var dataUpdated = false;
            var requestId = 0;
            // Each call builds a new padded range that shares the pending-query lookup with every
            // other request.
            var loadRange = GetRangeToLoad(startIndex, endIndex);

            try
            {
                // Setup new request.
                var plateData = loadRange.GetUnloadedPlateReadInfo().ToList();

                lock (m_pendingRequestSyncRoot)
                {
                    // When nothing is left to load the method returns here with requestId still 0;
                    // the finally block's RemoveEntry(0) then finds nothing, because the lookup's
                    // ids start at 1.
                    if (plateData.Any())
                    {
                        requestId = m_pendingImageQueries.AddEntry(plateData);
                    }
                    else
                    {
                        m_logger.Debug?.Trace($"On Scroll - No items to lazily load for rows {loadRange.OriginalStartIndex} to {loadRange.OriginalEndIndex}");
                        return;
                    }
                }

                m_logger.Info?.Trace(
                    $"Preparing to load {plateData.Count} image sets for rows " +
                    $"{loadRange.AdjustedStartIndex} to {loadRange.AdjustedEndIndex} (id {requestId})");

                // Retrieve images requested.
                var images = await m_imageService.GetImagesAsync(plateData, IsFullSizedReportImagesEnabled);

                m_logger.Info?.Trace(
                    $"Populating report rows with {images.Count()} image sets (id {requestId})");

                // Merge images with records and update report control with the latest values.
                lock (m_mergingImagesSyncRoot)
                {
                    // Return immediately when this request has been cancelled.
                    if (!m_pendingImageQueries.IsPendingRequest(requestId))
                    {
                        return;
                    }

                    // Both results are OR-ed, so the view refreshes if either loading the range or
                    // unloading rows outside it changed any row.
                    dataUpdated |= SetImages(loadRange.GetRowsInRange(), images);
                    dataUpdated |= UnloadImages(loadRange.GetRowsOutsideRange());

                    // Mark this range as the last loaded.
                    m_lastLoadedRange = loadRange;
                }
            }
            catch (System.TimeoutException e)
            {
                // Neither catch rethrows, so callers awaiting this method never see the exception.
                m_logger.Warning?.Trace(e, "Timeout occurred while loading image data.");
            }
            catch (Exception e)
            {
                m_logger.Error?.Trace(e, $"Error while retrieving images (id {requestId})");
            }
            finally
            {
                // Regardless of the outcome of this request, attempt to remove it from the list of pending requests.
                lock (m_pendingRequestSyncRoot)
                {
                    m_pendingImageQueries.RemoveEntry(requestId);
                }

                // A refresh can still happen after an exception if SetImages had already changed
                // rows before it.
                if (dataUpdated)
                {
                    if (m_workspace is System.Windows.Threading.DispatcherObject dispatcherObject)
                    {
                        // UpdateView is run through the workspace dispatcher so the DataTable and
                        // view are touched on its thread.
                        await dispatcherObject.Dispatcher.SafeInvokeAsync(UpdateView);
                    }
                    else
                    {
                        UpdateView();
                    }
                }
            }
        }

        public void OnIsMergingChanged(bool isMerging)
        {
            DataIsMergingChanged?.Invoke(this, isMerging);
        }

        public void RegisterImageSet(string plateReadField, string lprImageField, string contextImageField)
        {
            m_imageSetManager.RegisterImageSet(plateReadField, lprImageField, contextImageField);
        }

        public void RegisterImageSet(string plateReadField, string lprImageField, string contextImageField,
            string tireOrOverviewImageField)
        {
            m_imageSetManager.RegisterImageSet(plateReadField, lprImageField, contextImageField,
                tireOrOverviewImageField);
        }

        public Task ReloadCurrentRangeAsync()
        {
            var startIndex = CurrentRange?.OriginalStartIndex ?? 0;
            // With no loaded range, a reload asks for rows 0 to 30, which the padding then extends
            // further.
            var endIndex = CurrentRange?.OriginalEndIndex ?? 30;

            return LoadRangeAsync(startIndex, endIndex);
        }

        #endregion

        #region Methods

        private void GetIsFullSizedReportImagesEnabled(DependencyObject o, DependencyPropertyChangedEventArgs args)
        {
            IsFullSizedReportImagesEnabled = FullSizeReportImagesHelper.IsFullSizeReportImagesEnabled(m_workspace);
        }

        private ILazyLoadingRange GetRangeToLoad(int startIndex, int endIndex)
        {
            return new PaddedLazyLoadingRange(DataView as ReportCollectionView, m_imageSetManager, m_pendingImageQueries,
                startIndex, endIndex, IsFullSizedReportImagesEnabled);
        }

        private bool SetImages(ICollection<DataRow> dataRows, ICollection<LprImageData> images)
        {
            try
            {
                // DataIsMergingChanged reports true before the merge and false in the finally
                // block, so listeners see the merge end even if the image set manager throws.
                OnIsMergingChanged(true);

                return m_imageSetManager.SetImages(dataRows, images);
            }
            finally
            {
                OnIsMergingChanged(false);
            }
        }

        private bool UnloadImages(ICollection<DataRow> dataRows)
        {
            try
            {
                OnIsMergingChanged(true);

                return m_imageSetManager.UnloadImages(dataRows);
            }
            finally
            {
                OnIsMergingChanged(false);
            }
        }
        /// <summary>
        /// AcceptChanges commits the row edits made by the merge before Refresh redraws the view;
        /// nothing happens when the workspace is not a DispatcherObject.
        /// </summary>
        private void UpdateView()
        {
            if (m_workspace is System.Windows.Threading.DispatcherObject dispatcherObject)
            {
                dispatcherObject.Dispatcher.SafeInvoke(() =>
                {
                    Data.AcceptChanges();
                    DataView.Refresh();
                });
            }
        }

        #endregion

        #region Commands

        [DebugMethod(DisplayName = "Print Lazy Loaded Image Range",
            Description =
                "Displays details on the currently lazily loaded image range of the lpr reports possesing images that are currently opened.")]
        [Lantedor.Platform.Interfaces.UserCommand("License Plate Management commands")]
        public string ClearCacheDebug()
        {
            // Output is the report context's type name, then either the current range's
            // description or a note that no range is loaded.
            return m_reportContext.GetType().FullName + System.Environment.NewLine + (CurrentRange == null ? "No image range currently loaded" : CurrentRange.ToString());
        }
        #endregion
    }
}
