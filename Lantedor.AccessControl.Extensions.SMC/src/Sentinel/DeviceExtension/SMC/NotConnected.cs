/*
 * Null-object connection used when no unit link exists. State queries report not synchronized and
 * not a first connection, the health report is empty, notifications and polling calls do nothing,
 * and event processing never starts.
 */
using Lantedor.AccessControl.Extensions.Talrorix.Configuration;
using Lantedor.Sentinel.DeviceExtension.SMC.Communication;
using Lantedor.Sentinel.DeviceExtension.SMC.Workflows;
using SMC.Protocol.HealthReport;
using System;
using System.Collections.Immutable;
using System.Threading.Tasks;

namespace Lantedor.Sentinel.DeviceExtension.SMC
{
    internal class NotConnected : IConnection, IHealthReportService
    {
        public bool HasSynchronized => false;

        public ImmutableDictionary<Tuple<string, string>, VerificationResultItem> LastReportedUnitHealthReport => ImmutableDictionary<Tuple<string, string>, VerificationResultItem>.Empty;

        public bool IsFirstConnection => false;

        public void Dispose()
        {
        }
        public void ProcessHasSynchronized()
        {

        }

        public void ProcessHealthReportDelta(ImmutableDictionary<Tuple<string, string>, VerificationResultItem> immutableDictionary)
        {

        }

        public void ProcessReportedHealthReport(ImmutableDictionary<Tuple<string, string>, VerificationResultItem> immutableDictionary)
        {

        }

        /// <summary>
        /// Reading RequestSender or EventProcessor throws NotConnectedException, so callers must
        /// check the connection state before sending requests or handling events.
        /// </summary>
        public Lantedor.Sentinel.DeviceExtension.SMC.Communication.IRequestSender RequestSender => throw new NotConnectedException();

        public EventProcessor EventProcessor => throw new NotConnectedException();

        public void ResumePolling()
        {
        }

        public void SuspendPolling()
        {
            Task.FromResult(true);
        }

        public Task<bool> TryStartEventProcessingAsync(ISMCEventProcessor eventProcessor)
        {
            // An already completed false result tells the caller that event processing did not
            // start.
            return Task.FromResult(false);
        }

        public void MessageBatchAcknowledged(Guid idBatch)
        {

        }

        public void MessageBatchFailed(Guid idBatch, string reason)
        {
        }

        /// <summary>
        /// As a subclass of InvalidOperationException, it is also caught by handlers for that base
        /// type.
        /// </summary>
        public class NotConnectedException : InvalidOperationException
        {
            public NotConnectedException() : base("Operation not valid in a disconnected context") { }
        }
    }



}
