using System;
using System.Collections.Immutable;
using System.Net;
using System.Threading;
using Lantedor.Diagnostics.Logging;
using Lantedor.Sentinel.DeviceExtension.SMC.Communication;
using Lantedor.Sentinel.DeviceExtension.SMC.Workflows;
using SMC.Protocol.HealthReport;

namespace Lantedor.Sentinel.DeviceExtension.SMC.Connection.Connected
{
    internal partial class Implementation
    {
        /// <summary>
        /// The connected state of one unit: its communicator and event poller, the address it answered from,
        /// what to release on disconnection and its last health report. Events are not processed until
        /// StartProcessingEventsAsync gives the processor.
        /// </summary>
        public Implementation(ILogger logger,
                              ICommunicator communicator,
                              IEventPoller eventPoller,
                              IPAddress remoteIP,
                              IDisposable disposables,
                              bool isInitialConnection,
                              ImmutableDictionary<Tuple<string, string>, VerificationResultItem> healthReports,
                              CancellationToken cancellationToken)
            : base("Connected " + communicator?.RequestBase,
                   new State(disposables, communicator, eventPoller, healthReports, isInitialConnection, remoteIP, false, null),
                   null)
        {
            m_logger = logger;
            m_cancellationToken = cancellationToken;
            m_syncState = SyncState.FromActorState(CurrentState);
        }
    }

    /// <summary>Health reports as the connected state keeps them (see SMCExtension.ConvertHealthReportsToImmutableDictionary).</summary>
    internal static class HealthReportConversions
    {
        public static ImmutableDictionary<Tuple<string, string>, VerificationResultItem> ConvertHealthReportsToImmutableDictionary(this HealthReport[] reports)
            => SMCExtension.ConvertHealthReportsToImmutableDictionary(reports ?? new HealthReport[0]);
    }
}
