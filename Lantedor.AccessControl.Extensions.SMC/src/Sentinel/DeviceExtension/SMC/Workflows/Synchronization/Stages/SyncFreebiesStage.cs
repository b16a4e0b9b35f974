/*
 * Sends cardholder anti-passback freebies to the unit as one synchronization stage. TryCreate
 * keeps the stage only when two things hold: this is the first synchronization since the unit
 * connected, and the synchronization type includes cardholder access-rule configuration. In every
 * other case a no-op Skip replaces it. When run, the stage asks the scanner for the freebies and
 * sends them in a single SendFreebies request, but only if there is at least one.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.Diagnostics.Logging;
using Lantedor.Sentinel.Common.Interfaces.DeviceExtension;
using Lantedor.AccessControl.Extensions.Talrorix.OfflineSynchronization;
using Lantedor.Sentinel.DeviceExtension.SMC.Communication;
using Lantedor.Sentinel.DeviceExtension.SMC.Protocol;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Sentinel.DeviceExtension.SMC.Utils;

namespace Lantedor.Sentinel.DeviceExtension.SMC.Workflows.Synchronization.Stages
{
    public class SyncFreebiesStage : IStage
    {
        readonly ILogger m_logger;
        /// <summary>
        /// This flag is captured at creation and checked again in RunAsync; when it is false,
        /// RunAsync neither scans, logs nor sends.
        /// </summary>
        readonly bool m_firstSynchronizationSinceConnected;
        readonly ICardholderAndCardholderGroupScanner m_freebiesScanner;
        public SynchronizationStage Id => SynchronizationStage.CardholderFreebies;

        public static IStage TryCreate(
            IOfflineSynchronizationInfo info, 
            ILogger logger, 
            bool firstSynchronizationSinceConnected,
            ICardholderAndCardholderGroupScanner groupScanner
            )
        {
            return Skip.WrapIfNot(firstSynchronizationSinceConnected && info.SynchronizationType.HasAtLeastOneFlag(OfflineSynchronizationOperationType.ConfigureCardholderAccessRules),
                 new SyncFreebiesStage(logger, firstSynchronizationSinceConnected, groupScanner));
        }

        SyncFreebiesStage(
            ILogger logger, 
            bool firstSyncSinceConnected, 
            ICardholderAndCardholderGroupScanner toSendFreebiesTo)
        {
            m_logger = logger;
            m_firstSynchronizationSinceConnected = firstSyncSinceConnected;
            m_freebiesScanner = toSendFreebiesTo;
        }

        public async Task RunAsync(SyncContext sync, IRequestSender requestSender, CancellationToken cancel, Action<TimeSpan> keepalive)
        {
            if (m_firstSynchronizationSinceConnected)
            {
                // The freebies are listed once so the emptiness test, the logged count and the
                // request all see the same set. For example, three freebies produce one request
                // carrying all three.
                var cardholderFreebies = m_freebiesScanner.GetAntipassbackFreebies().ToList();

                if (cardholderFreebies.Any())
                {
                    m_logger.Debug?.Trace("About to give {0} cardholder freebies", cardholderFreebies.Count);

                    await requestSender.SendRequestAndWaitAsync(SendFreebies.Create(cardholderFreebies), cancel);

                    m_logger.Debug?.Trace("Cardholder freebies gift has succeeded");
                }
                else
                    m_logger.Debug?.Trace("No cardholder freebies to give");
            }
        }
    }
}
