#region

using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.AccessControl.Domain.Interfaces;
using Lantedor.Diagnostics.Logging;
using Lantedor.Sentinel.Common.Interfaces.DeviceExtension;
using Lantedor.Sentinel.DeviceExtension.SMC.Communication;
using Lantedor.Sentinel.DeviceExtension.SMC.Protocol;
using Lantedor.Sentinel.DeviceExtension.SMC.Utils;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;

#endregion

namespace Lantedor.Sentinel.DeviceExtension.SMC.Workflows
{
    internal partial class SynchronizationWorkflow
    {
        /// <summary>
        /// The fast path of a synchronisation (see IsFastSyncApplicable): in its own session, the area access
        /// permission levels are sent again when they changed. Credential changes have no page of their own
        /// here: they reach the unit with the stores of the next synchronisation, which the log says.
        /// </summary>
        public static async Task FastSynchronizeAsync(CancellationToken cancellationToken, IOfflineSynchronizationInfo syncInfo, IDatastoreProxy proxy,
            IRequestSender requestSender, ILogger logger, Action<TimeSpan> keepAlive, IAccessControlDataModelWithRepositories dataModel, IAreaScannerFactory areaScannerFactory)
        {
            cancellationToken.ThrowIfCancellationRequested();
            var sync = await AcquireAsync(requestSender);
            keepAlive(TimeSpan.FromMinutes(1));

            if (syncInfo.SynchronizationType.HasAtLeastOneFlag(OfflineSynchronizationOperationType.LocationAccessPermissionLevels))
            {
                var areas = (await areaScannerFactory.CreateAsync(cancellationToken)).GetAreas().ToList();
                logger.Debug?.Trace("Fast synchronization sends {0} areas", areas.Count);
                await requestSender.SendRequestAndWaitAsync(ConfigureArea.Create(areas, sync), cancellationToken);
                keepAlive(TimeSpan.FromMinutes(1));
            }

            if (syncInfo.SynchronizationType.HasAtLeastOneFlag(OfflineSynchronizationOperationType.CardholderCredentials | OfflineSynchronizationOperationType.CredentialStatus))
                logger.Info?.Trace("Credential changes of {0} reach the unit with the stores of the next synchronization", sync);

            await requestSender.SendRequestAndWaitAsync(FinalizeSync.Create(sync, true), cancellationToken);
        }
    }
}
