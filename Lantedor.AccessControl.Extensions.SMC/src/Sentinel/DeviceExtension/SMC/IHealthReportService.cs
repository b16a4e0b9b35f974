namespace Lantedor.Sentinel.DeviceExtension.SMC
{
    using System;
    using System.Collections.Immutable;

    using global::SMC.Protocol.HealthReport;

    /// <summary>
    /// Notify the sync engine of the results of VerifyUnitAsync and UploadHealthReportAsync.
    /// </summary>
    public interface IHealthReportService
    {
        /// <summary>
        /// Pollings the unit succeeded.
        /// </summary>
        /// <param name="immutableDictionary">The immutable dictionary.</param>
        void ProcessReportedHealthReport(ImmutableDictionary<Tuple<string, string>, VerificationResultItem> immutableDictionary);

        /// <summary>
        /// Processes the res verify.
        /// </summary>
        /// <param name="immutableDictionary">The immutable dictionary.</param>
        void ProcessHealthReportDelta(ImmutableDictionary<Tuple<string, string>, VerificationResultItem> immutableDictionary);

        /// <summary>
        /// Gets the last reported unit health report.
        /// </summary>
        /// <value>
        /// The last reported unit health report.
        /// </value>
        ImmutableDictionary<Tuple<string, string>, VerificationResultItem> LastReportedUnitHealthReport { get; }
    }
}
