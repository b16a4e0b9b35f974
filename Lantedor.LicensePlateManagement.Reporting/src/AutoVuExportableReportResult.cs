using System;
using System.Collections.Generic;
using System.Data;
using System.Threading;
using Lantedor.Synergis.Configuration;
using ApplicationSettings = Lantedor.Synergis.Configuration.ApplicationSettings;
using Lantedor.Synergis.Reporting.AutoVu.Exporting;

namespace Lantedor.Synergis.Reporting.AutoVu
{
    /// <summary>
    /// This class is the list view model where all the columns that have a custom type are cast to a proxy type.
    /// </summary>
    public abstract class AutoVuExportableReportResult : ProxyReportResult, IExportableReportResult
    {
        /// <summary>
        /// Raised every time the export is complete.
        /// </summary>
        public event EventHandler ExportCompleted;

        /// <summary>
        /// The interface event forwards to the base ConversionStarted, so subscribers through the
        /// interface join the same handler list.
        /// </summary>
        event EventHandler<ConversionStartedEventargs> IExportableReportResult.ConversionStarted
        {
            add => base.ConversionStarted += value;
            remove => base.ConversionStarted -= value;
        }

        /// <summary>
        /// Raised every time the export starts.
        /// </summary>
        public event EventHandler ExportStarted;

        /// <summary>
        /// Releases the resources.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Unsubscribe to report events
                Report.Started -= OnReportStarted;
                Report.Completed -= OnReportCompleted;
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Called when the conversion to live type is completed.
        /// </summary>
        /// <param name="datatable">The data table containing data converted to live type</param>
        /// <param name="footer">The data table containing footer data converted to live type</param>
        /// <param name="success">True if the conversion successfully completed.</param>
        /// <param name="cancelled">True if the conversion was canceled</param>
        protected override void OnConversionCompleted(DataTable datatable, DataTable footer, bool success, bool cancelled)
        {
            // The base runs first, so handlers of ExportCompleted see the finished conversion
            // state.
            base.OnConversionCompleted(datatable, footer, success, cancelled);
            // Partial exports signal completion here; full-report exports signal it from
            // OnReportCompleted instead, so each export raises ExportCompleted exactly once.
            if (!Report.IsExportFullReport)
            {
                // conversion completed event should not be raised when exporting the full report because it will deselect the PP
                ExportCompleted?.Invoke(this, EventArgs.Empty);
            }
        }
        
        /// <summary>
        /// Called when the conversion to live type process has started.
        /// </summary>
        /// <param name="totalRows">Total number of rows being converted</param>
        /// <returns>The cancellation token</returns>
        protected override CancellationToken OnConversionStarted(int totalRows)
        {
            // The base token is returned unchanged so cancellation still reaches the base
            // conversion.
            var cancellationToken = base.OnConversionStarted(totalRows);
            // Mirrors OnConversionCompleted: partial exports signal their start here, and
            // full-report exports signal it from OnReportStarted.
            if (!Report.IsExportFullReport)
            {
                // conversion started event should not be raised when exporting the full report because it will select the PP
                ExportStarted?.Invoke(this, EventArgs.Empty);
            }

            return cancellationToken;
        }

        /// <summary>
        /// Triggered when the Report generation is completed.
        /// </summary>
        protected virtual void OnReportCompleted(object sender, ReportCompletedEventArg reportCompletedEventArg)
        {
            // Only full-report exports finish on report completion; partial exports are signalled
            // from OnConversionCompleted.
            if (Report.IsExportFullReport)
            {
                ExportCompleted?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Triggered when the Report generation is started.
        /// </summary>
        protected virtual void OnReportStarted(object sender, EventArgs eventArgs)
        {
            // Only full-report exports start on report start; partial exports are signalled from
            // OnConversionStarted.
            if (Report.IsExportFullReport)
            {
                ExportStarted?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Converts and returns the specified data to print
        /// </summary>
        /// <param name="data">The source data</param>
        /// <param name="settings">Settings to use for data conversion.</param>
        /// <returns>Data converted to a format to print</returns>
        public override DataTable ConvertForPrinting(DataTable data, ReportPrintSettings settings)
        {
            // The buffer is read again on every print so a changed application setting applies to
            // the next print. The caller's settings object is changed in place.
            settings.ConversionBuffer = GetConversionBufferSettings();

            return base.ConvertForPrinting(data, settings);
        }

        /// <summary>
        /// Converts and returns the specified <paramref name="fields" /> to print
        /// </summary>
        /// <param name="fields">Fields to be converted</param>
        /// <param name="settings">Settings to use for data conversion.</param>
        /// <returns>Data converted to a format to print</returns>
        public override DataTable ConvertForPrinting(IList<string> fields, ReportPrintSettings settings)
        {
            // Same buffer rule as the DataTable overload, so both print paths use the same
            // setting.
            settings.ConversionBuffer = GetConversionBufferSettings();

            return base.ConvertForPrinting(fields, settings);
        }

        /// <summary>
        /// Called before <see cref="P:Lantedor.Sdk.Entities.Reports.IReportQuery.Results" /> is requested. This method
        /// allows the results to be initialized before executing the report.
        /// </summary>
        /// <param name="report">The report</param>
        protected internal override void Initialize(ReportBase report)
        {
            base.Initialize(report);

            // Subscribe to report events
            Report.Started += OnReportStarted;
            Report.Completed += OnReportCompleted;
        }

        /// <summary>
        /// Gets current conversion buffer setting.
        /// </summary>
        /// <returns>Buffer amount.</returns>
        private static int GetConversionBufferSettings()
        {
            return ApplicationSettings.Reporting.Settings.ConversionBuffer;
        }
    }
}
