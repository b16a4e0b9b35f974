/*
 * Brings a unit's stores up to date by comparing the per-page guards the unit reports (remote)
 * with those of a sync handle from the stores provider (local), and by sending bulk updates only
 * for pages whose guards differ. TryCreate acquires the handle and decides whether the stage runs.
 * The constructor builds six substages in a fixed order, and they share state through the parent.
 * The first queries remote guards if they are unknown; the rest sync credentials, cardholders,
 * groups, parents and details. Substages record the guards they made current in override fields,
 * and RunAsync merges these into NextGuardsState. Disposing, directly or through cancellation,
 * releases the handle.
 */
using CcrWorkflow;
using Lantedor.Diagnostics.Logging;
using Lantedor.Sentinel.DeviceExtension.SMC.Communication;
using Lantedor.Sentinel.DeviceExtension.SMC.Connection;
using Lantedor.Sentinel.DeviceExtension.SMC.Protocol;
using Lantedor.Sentinel.DeviceExtension.SMC.Stores;
using Lantedor.Sentinel.DeviceExtension.SMC.Utils;
using Lantedor.Sentinel.Common.Interfaces.DeviceExtension;
using Lantedor.Synergis.Common.Enumerations;
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Lantedor.Sentinel.DeviceExtension.SMC.Workflows.Synchronization.Stages {

    internal class SyncStores : IStageWithSubstages {
        /// <summary>
        /// Any one of these synchronization flags makes the stage run; sync types without them
        /// leave the stores untouched.
        /// </summary>
        private const OfflineSynchronizationOperationType flagsAffectingStores = OfflineSynchronizationOperationType.Credentials |
                            OfflineSynchronizationOperationType.AccessRights |
                            OfflineSynchronizationOperationType.Holidays |
                            OfflineSynchronizationOperationType.TimedAccessRulesScheduleHours |
                            OfflineSynchronizationOperationType.Schedules |
                            OfflineSynchronizationOperationType.PINCode;

        /// <summary>
        /// Holds the registration that disposes this stage when the construction-time token is
        /// cancelled; it is itself disposed in Dispose.
        /// </summary>
        private CancellationTokenRegistration m_cancellationTokenRegistration;

        /// <summary>
        /// The next synchronization stores guards state after this stage has been played.
        /// </summary>
        public GuardsState NextGuardsState { get; private set; }

        public SynchronizationStage Id => SynchronizationStage.Stores;

        public IEnumerable<IStageWithSubstages> SubStages { get; }
        /// <summary>
        /// Per-category guards that substages brought up to date during this run. Null means the
        /// category was untouched, so m_guardsState supplies its value when states are merged.
        /// </summary>
        private Dictionary<uint, long> m_cardholderDetailsGuards;
        private long[] m_cardholderGroupsGuards;
        private long[] m_cardholderGuards;
        private int[] m_cardholderParentsGuards;
        private ImmutableDictionary<int, long[]> m_credentialGuards;

        /// <summary>
        /// Syncing is given an opportunity to take the hardware into account depending
        /// on what it detected as needing to be synchronized.
        /// </summary>
        public static async Task<IStage> TryCreate(
            SMCDescriptor smcDescriptor,
            IOfflineSynchronizationInfo syncInfo,
            ILogger logger,
            IStoresProvider storesProvider,
            Guid roleGuid,
            Action<TimeSpan> keepAlive,
            GuardsState guardsState,
            CancellationToken cancellationToken) {

            // Runs only if a store-affecting flag is set and the provider has finished
            // initializing. For example, a Holidays-only sync runs once initialization is
            // complete, while any sync started before initialization completes is skipped.
            var doit =
                syncInfo.SynchronizationType.HasAtLeastOneFlag(flagsAffectingStores) &&
                storesProvider.InitializationComplete.IsCompleted; // If the providers initialization is not complete, we can't sync.

            ISyncHandle syncHandle;
            // The handle is acquired whenever initialization has completed, even when doit is
            // false, so the stage built below owns a handle either way.
            if (storesProvider.InitializationComplete.IsCompleted) {
                // While the handle is being acquired, each activity the provider reports extends
                // the workflow keepalive by five minutes. Exceptions from keepAlive are swallowed
                // so they cannot fail the provider's callback.
                var temporaryActivityCallback = new Action(() => {
                    try {
                        keepAlive(TimeSpan.FromMinutes(5));
                    }
                    catch (Exception) {
                        //noop
                    }
                });

                storesProvider.ActivityCallback += temporaryActivityCallback;
                try {
                    // Invoked once up front so the timeout is extended even if the provider
                    // reports no activity before returning the handle.
                    temporaryActivityCallback();
                    logger.Performance?.Trace("About to get sync handle from stores provider");
                    syncHandle = await storesProvider.GetSyncHandle(smcDescriptor.SerialNumber);
                    logger.Performance?.Trace("Sync handle from stores provider acquired");
                }
                finally {
                    // Unsubscribed in finally so the callback never outlives handle acquisition,
                    // including when GetSyncHandle throws.
                    storesProvider.ActivityCallback -= temporaryActivityCallback;
                }
            }
            else {
                // A NoSyncHandle is used when the provider is not initialized; doit is false in
                // that case.
                syncHandle = new NoSyncHandle();
            }

            // The stage is constructed whatever doit is, and Skip.WrapIfNot receives doit together
            // with it.
            return Skip.WrapIfNot(doit, new SyncStores(logger, syncHandle, roleGuid, guardsState, cancellationToken));
        }

        /// <summary>
        /// Runs on explicit disposal and also from the cancellation registration; it releases the
        /// sync handle and removes the registration.
        /// </summary>
        public void Dispose() {
            m_syncHandle.Release();
            m_cancellationTokenRegistration.Dispose();
        }

        private SyncStores(
            ILogger logger,
            ISyncHandle syncHandle,
            Guid roleGuid,
            GuardsState guardsState,
            CancellationToken cancellationToken) {

            Guard.ArgumentNotNull(logger, nameof(logger));
            Guard.ArgumentNotNull(syncHandle, nameof(syncHandle));

            m_guardsState = guardsState;
            this.m_syncHandle = syncHandle;
            // Cancelling the token disposes the stage, which releases the sync handle.
            m_cancellationTokenRegistration = cancellationToken.Register(() => Dispose());
            // Order matters here. RebuildViewOfUnitGuards fills m_guardsState when it is null, and
            // every later substage reads m_guardsState, so it must come first. Each substage is
            // wrapped in Extend.
            SubStages = new IStageWithSubstages[] {
                new Extend(new RebuildViewOfUnitGuards(this, logger, roleGuid)),
                new Extend(new SyncCredentialsGuards(this, logger, roleGuid)),
                new Extend(new SyncStoresCardholderPages(this, logger)),
                new Extend(new SyncStoresCardholderGroupPages(this, logger)),
                new Extend(new SyncStoresCardholderParentPages(this, logger)),
                new Extend(new SyncStoresCardholderDetailsPages(this, logger)),
            };
        }
        /// <summary>
        /// Merges per-category updates over the current state: a non-null override field wins,
        /// otherwise the m_guardsState value is kept. Unlike RebuildGuardsState, the result goes to
        /// NextGuardsState and m_guardsState is left unchanged.
        /// </summary>
        public void TodoDone() {
            NextGuardsState = new GuardsState(
                 m_cardholderDetailsGuards      ?? m_guardsState.CardholderDetailsGuards,
                 m_cardholderGroupsGuards       ?? m_guardsState.CardholderGroupsGuards,
                 m_cardholderGuards             ?? m_guardsState.CardholderGuards,
                 m_cardholderParentsGuards      ?? m_guardsState.CardholderParentsGuards,
                 m_credentialGuards             ?? m_guardsState.CredentialGuards);
        }

        /// <summary>
        /// The parent's own run sends no requests; it only publishes NextGuardsState and completes
        /// synchronously.
        /// </summary>
        public Task RunAsync(SyncContext sync, IRequestSender requestSender, CancellationToken cancel, Action<TimeSpan> keepalive) {
            TodoDone();
            return Task.FromResult(true);
        }

        /// <summary>
        /// Folds the override fields into m_guardsState so that later substages compare against the
        /// updated remote guards. When all five fields are set, as after RebuildViewOfUnitGuards,
        /// no field of the old state is read, so this also works when m_guardsState was null.
        /// </summary>
        private void RebuildGuardsState() {
            m_guardsState = new GuardsState(
                 m_cardholderDetailsGuards      ?? m_guardsState.CardholderDetailsGuards,
                 m_cardholderGroupsGuards       ?? m_guardsState.CardholderGroupsGuards,
                 m_cardholderGuards             ?? m_guardsState.CardholderGuards,
                 m_cardholderParentsGuards      ?? m_guardsState.CardholderParentsGuards,
                 m_credentialGuards             ?? m_guardsState.CredentialGuards);
        }

        /// <summary>
        /// Produces a new immutable dictionary with only this bit count replaced, starting from
        /// earlier overrides if there are any, else from the current state. Example: existing {26:
        /// A} with SetCredentialsGuard(37, B) gives {26: A, 37: B}.
        /// </summary>
        private void SetCredentialsGuard(int bitCount, long[] localGuards) {
            m_credentialGuards = (m_credentialGuards ?? m_guardsState?.CredentialGuards).SetItem(bitCount, localGuards);
        }

        /// <summary>
        /// Lazily yields the page indices whose guards differ. If the lengths differ, every index
        /// of the first array is yielded: first [1,2,3] against second [1,2] yields 0, 1, 2. With
        /// equal lengths, [1,2,3] against [1,5,3] yields 1. Callers pass the local guards first.
        /// </summary>
        private static IEnumerable<int> GetDirtyPages(long[] remoteGuards, long[] localGuards) {
            if (remoteGuards.Length != localGuards.Length) {
                foreach (var index in Enumerable.Range(0, remoteGuards.Length))
                    yield return index;
            }
            else {
                for (int i = 0; i < remoteGuards.Length; i++) {
                    if (remoteGuards[i] != localGuards[i])
                        yield return i;
                }
            }
        }
        /// <summary>
        /// Performs the same comparison for int guards; the cardholder parents substage uses it.
        /// </summary>
        private static IEnumerable<int> GetDirtyPages(int[] remoteGuards, int[] localGuards) {
            if (remoteGuards.Length != localGuards.Length) {
                foreach (var index in Enumerable.Range(0, remoteGuards.Length))
                    yield return index;
            }
            else {
                for (int i = 0; i < remoteGuards.Length; i++) {
                    if (remoteGuards[i] != localGuards[i])
                        yield return i;
                }
            }
        }

        /// <summary>
        /// Handle obtained in TryCreate; the substages read the local guards from it and build
        /// their update requests with it.
        /// </summary>
        private ISyncHandle m_syncHandle { get; }
        /// <summary>
        /// Last known remote guards. It stays null until RebuildViewOfUnitGuards queries them, and
        /// RebuildGuardsState replaces it.
        /// </summary>
        private GuardsState m_guardsState { get; set; }

        private class RebuildViewOfUnitGuards : IStage {
            private SyncStores SyncingStores { get; }
            private ILogger logger { get; }
            private Guid roleGuid { get; }


            public SynchronizationStage Id => SynchronizationStage.StoresRebuildGuardsView;


            public RebuildViewOfUnitGuards(SyncStores syncingStores, ILogger logger, Guid roleGuid) {
                SyncingStores = syncingStores;
                this.logger = logger;
                this.roleGuid = roleGuid;
            }

            public async Task RunAsync(SyncContext sync, IRequestSender requestSender, CancellationToken cancellationToken, Action<TimeSpan> keepalive) {
                // The whole query is skipped when a state is already known, so the remote guards
                // are not fetched again.
                if (SyncingStores.m_guardsState == null) {
                    logger.Debug?.Trace("Current guards state is unknown, about to query it ...");
                    // Bit counts are fetched first because credential guards are requested one bit
                    // count at a time.
                    var bitCounts = await requestSender.SendRequestAndGetResponseAsync(GetCredentialBitCounts.Create(roleGuid), cancellationToken);
                    // Each query is followed by a fifteen-minute keepalive so the long sequence of
                    // requests does not time out.
                    keepalive(TimeSpan.FromMinutes(15));

                    SyncingStores.m_credentialGuards = await QueryCredentialGuardsAsync(requestSender, cancellationToken, bitCounts);
                    keepalive(TimeSpan.FromMinutes(15));

                    SyncingStores.m_cardholderGuards = await requestSender.SendRequestAndGetResponseAsync(GetCardholdersGuards.Create(roleGuid), cancellationToken);
                    keepalive(TimeSpan.FromMinutes(15));
                    // Only the cardholder details query is timed and written to the performance
                    // trace.
                    var sw = Stopwatch.StartNew();
                    SyncingStores.m_cardholderDetailsGuards = await requestSender.SendRequestAndGetResponseAsync(GetCardholderDetailsGuards.Create(roleGuid), cancellationToken);
                    sw.Stop();
                    logger.Performance?.Trace($"GetCardholderDetailsGuards took {sw.ElapsedMilliseconds}ms");
                    keepalive(TimeSpan.FromMinutes(15));
                    SyncingStores.m_cardholderGroupsGuards = await requestSender.SendRequestAndGetResponseAsync(GetGroupGuards.Create(roleGuid), cancellationToken);
                    keepalive(TimeSpan.FromMinutes(15));
                    SyncingStores.m_cardholderParentsGuards = await QueryCardholderParentsGuardsAsync(requestSender, cancellationToken);
                    keepalive(TimeSpan.FromMinutes(5));


                    // All five override fields are set at this point, so the merged state comes
                    // entirely from these queries.
                    SyncingStores.RebuildGuardsState();
                }
            }


            /// <summary>
            /// Requests the parents guards for the capacity of the local store. A matching response
            /// returns its guards. WrongCapacity returns zeros at the local length, so pages with a
            /// non-zero local guard count as dirty. Any other response returns an empty array,
            /// which the parents substage treats as a resize. A null token becomes
            /// CancellationToken.None.
            /// </summary>
            private async Task<int[]> QueryCardholderParentsGuardsAsync(IRequestSender communicator, CancellationToken? cancellationToken) {
                var response = await communicator.SendRequestAndGetResponseAsync(GetCardholderParentsGuards.Create(roleGuid, SyncingStores.m_syncHandle.CardholderParentsGuards.Length), cancellationToken ?? CancellationToken.None);

                return response is CardholderParentsGuardsResponse.CardholderParentsGuards parentsGuards
                    ? parentsGuards.Guards
                    : response is CardholderParentsGuardsResponse.WrongCapacity
                        ? new int[SyncingStores.m_syncHandle.CardholderParentsGuards.Length]
                        : new int[0];
            }

            /// <summary>
            /// Sends one request per bit count, one after another; a repeated bit count overwrites
            /// the earlier entry because the builder indexer is used.
            /// </summary>
            private async Task<ImmutableDictionary<int, long[]>> QueryCredentialGuardsAsync(IRequestSender communicator, CancellationToken? cancellationToken, IEnumerable<int> bitCounts) {
                var credentialGuardsBuilder = ImmutableDictionary.CreateBuilder<int, long[]>();
                foreach (var bitCount in bitCounts) {
                    var credentialGuards = await communicator.SendRequestAndGetResponseAsync(GetCredentialGuards.Create(roleGuid, bitCount), cancellationToken ?? CancellationToken.None);
                    credentialGuardsBuilder[bitCount] = credentialGuards;
                }

                return credentialGuardsBuilder.ToImmutable();
            }
        }

        /// <summary>
        /// Pushes outdated credential pages, with one store per bit count found in the local
        /// handle.
        /// </summary>
        private class SyncCredentialsGuards : IStage {
            private ILogger logger { get; }
            private SyncStores SyncingStores { get; }
            private Guid roleGuid { get; }
            private ISyncHandle syncHandle => SyncingStores.m_syncHandle;

            public SynchronizationStage Id => SynchronizationStage.StoresCredentialPages;

            public SyncCredentialsGuards(SyncStores syncingStores, ILogger logger, Guid roleGuid) {
                SyncingStores = syncingStores;
                this.logger = logger;
                this.roleGuid = roleGuid;
            }

            public async Task RunAsync(SyncContext sync, IRequestSender communicator, CancellationToken cancellationToken, Action<TimeSpan> keepalive) {
                // Bit counts that exist only on the unit are not visited.
                foreach (var kvp in syncHandle.CredentialGuards) {
                    var bitCount = kvp.Key;
                    var localGuards = kvp.Value;

                    // Compared against m_guardsState, not against the override fields.
                    var dirtyPages = TryGetDirtyPages(SyncingStores.m_guardsState.CredentialGuards, bitCount, localGuards).ToList();
                    logger.Debug?.Trace("{0}-bit credentials store has {1} outdated pages", bitCount, dirtyPages.Count);
                    if (dirtyPages.Any()) {
                        var request = syncHandle.GetCredentialPageBulkUpdateRequest(bitCount, dirtyPages);
                        keepalive(TimeSpan.FromMinutes(5));
                        await communicator.SendRequestAndWaitAsync(request, cancellationToken);
                        // Recorded only after the request completes, so a failed send leaves the
                        // remote guards for this bit count as they were.
                        SyncingStores.SetCredentialsGuard(bitCount, localGuards);
                    }
                }
                // Folds the credential overrides into m_guardsState for later substages and for
                // the final merge.
                SyncingStores.RebuildGuardsState();
            }

            /// <summary>
            /// A bit count the unit does not know is compared against zeros at the local length, so
            /// non-zero local pages are sent. Example: local [7,0,9] with no remote entry yields
            /// pages 0 and 2.
            /// </summary>
            private static IEnumerable<int> TryGetDirtyPages(ImmutableDictionary<int, long[]> remoteGuardsByBitCounts, int bitCount, long[] localGuards) {
                if (!remoteGuardsByBitCounts.TryGetValue(bitCount, out var remoteGuards))
                    remoteGuards = new long[localGuards.Length];

                return GetDirtyPages(localGuards, remoteGuards).ToList();
            }
        }

        private class SyncStoresCardholderPages : IStage {
            private ILogger logger { get; }
            private SyncStores Parent { get; }

            private ISyncHandle syncHandle => Parent.m_syncHandle;

            public SyncStoresCardholderPages(SyncStores parent, ILogger logger) {
                this.logger = logger;
                Parent = parent;
            }

            public SynchronizationStage Id => SynchronizationStage.StoresCardholderPages;

            public async Task RunAsync(SyncContext sync, IRequestSender communicator, CancellationToken cancellationToken, Action<TimeSpan> keepalive) {
                var local = syncHandle.CardholderGuards;
                var remote = Parent.m_guardsState.CardholderGuards;

                // Local guards go first: if the sizes differ, every local page index is dirty.
                var dirtyPages = GetDirtyPages(local, remote).ToList();
                logger.Debug?.Trace("Cardholders store has {0} outdated pages", dirtyPages.Count);
                if (dirtyPages.Any()) {
                    var request = syncHandle.GetCardholderPageBulkUpdateRequest(dirtyPages);
                    keepalive(TimeSpan.FromMinutes(5));
                    await communicator.SendRequestAndWaitAsync(request, cancellationToken);
                    // Guards are read again from the handle after the send and recorded as the
                    // unit's new cardholder guards.
                    Parent.m_cardholderGuards = syncHandle.CardholderGuards;
                }
            }
        }

        /// <summary>
        /// Follows the same flow as SyncStoresCardholderPages, for the cardholder groups store.
        /// </summary>
        private class SyncStoresCardholderGroupPages : IStage {
            private ILogger logger { get; }
            private SyncStores Parent { get; }

            private ISyncHandle syncHandle => Parent.m_syncHandle;

            public SyncStoresCardholderGroupPages(SyncStores parent, ILogger logger) {
                this.logger = logger;
                Parent = parent;
            }

            public SynchronizationStage Id => SynchronizationStage.StoresCardholderGroupPages;

            public async Task RunAsync(SyncContext sync, IRequestSender communicator, CancellationToken cancellationToken, Action<TimeSpan> keepalive) {
                var local = syncHandle.CardholderGroupsGuards;
                var remote = Parent.m_guardsState.CardholderGroupsGuards;

                var dirtyPages = GetDirtyPages(local, remote).ToList();
                logger.Debug?.Trace("Cardholder groups store has {0} outdated pages", dirtyPages.Count);
                if (dirtyPages.Any()) {
                    var request = syncHandle.GetCardholderGroupsPageBulkUpdateRequest(dirtyPages);
                    keepalive(TimeSpan.FromMinutes(5));
                    await communicator.SendRequestAndWaitAsync(request, cancellationToken);
                    Parent.m_cardholderGroupsGuards = syncHandle.CardholderGroupsGuards;
                }
            }
        }

        /// <summary>
        /// Handles cardholder parents; unlike the other substages it ends with a commit request.
        /// </summary>
        private class SyncStoresCardholderParentPages : IStage {
            private ILogger logger { get; }
            private SyncStores Parent { get; }

            private ISyncHandle syncHandle => Parent.m_syncHandle;

            public SyncStoresCardholderParentPages(SyncStores parent, ILogger logger) {
                this.logger = logger;
                Parent = parent;
            }

            public SynchronizationStage Id => SynchronizationStage.StoresCardholderParentPages;

            public async Task RunAsync(SyncContext sync, IRequestSender communicator, CancellationToken cancellationToken, Action<TimeSpan> keepalive) {
                var localGuards = syncHandle.CardholderParentsGuards;
                var remoteGuards = Parent.m_guardsState.CardholderParentsGuards;
                // On a size mismatch the remote guards count as all zero at the local size, so
                // only pages with a non-zero local guard are sent. Example: local [0,4,0,2]
                // against a remote of length 3 yields pages 1 and 3.
                if (localGuards.Length != remoteGuards.Length) {
                    logger.Debug?.Trace("Cardholder parents store has been resized");
                    remoteGuards = new int[localGuards.Length];
                }

                var dirtyPages = GetDirtyPages(localGuards, remoteGuards).ToList();
                logger.Debug?.Trace("Cardholder parents store has {0} outdated pages", dirtyPages.Count);
                if (dirtyPages.Any()) {
                    var request = syncHandle.GetCardholderParentsPageBulkUpdateRequest(dirtyPages);
                    keepalive(TimeSpan.FromMinutes(5));
                    await communicator.SendRequestAndWaitAsync(request, cancellationToken);
                    Parent.m_cardholderParentsGuards = syncHandle.CardholderParentsGuards;
                }

                // Always send this one
                var commitRequest = syncHandle.GetCardholderParentsCommitUpdateRequest();
                await communicator.SendRequestAndWaitAsync(commitRequest, cancellationToken);
            }
        }

        /// <summary>
        /// Handles cardholder details, whose guards are keyed by page number instead of array
        /// index, so pages can also be deleted.
        /// </summary>
        private class SyncStoresCardholderDetailsPages : IStage {
            private ILogger logger { get; }
            private SyncStores Parent { get; }

            private ISyncHandle syncHandle => Parent.m_syncHandle;

            public SyncStoresCardholderDetailsPages(SyncStores parent, ILogger logger) {
                this.logger = logger;
                Parent = parent;
            }

            public SynchronizationStage Id => SynchronizationStage.StoresCardholderDetailsPages;

            public async Task RunAsync(SyncContext sync, IRequestSender communicator, CancellationToken cancellationToken, Action<TimeSpan> keepalive) {
                // These are the only local guards fetched asynchronously from the handle.
                var localGuards = await syncHandle.GetCardholderDetailsGuards();
                var remoteGuards = Parent.m_guardsState.CardholderDetailsGuards;

                List<uint> guardsToDelete = new();
                // Pages the unit has but the local store lacks are deleted. Local pages that are
                // missing remotely or carry a different guard are updated. Example: remote {1:10,
                // 2:20} and local {2:21, 3:30} give deletions [1] and updates [2, 3].
                foreach (var remote in remoteGuards) {
                    if (!localGuards.ContainsKey(remote.Key))
                        guardsToDelete.Add(remote.Key);

                }
                List<uint> dirtyPages = new();
                foreach (var local in localGuards) {
                    if (!remoteGuards.TryGetValue(local.Key, out var remoteGuard) || local.Value != remoteGuard)
                        dirtyPages.Add(local.Key);
                }

                logger.Debug?.Trace("Cardholder details store has {0} deleted pages", guardsToDelete.Count);
                // Deletions are sent before updates.
                if (guardsToDelete.Any()) {
                    keepalive(TimeSpan.FromMinutes(5));
                    var request = syncHandle.GetDeleteCardholderDetailsPageBulkRequest(guardsToDelete);
                    await communicator.SendRequestAndWaitAsync(request, cancellationToken);
                }
                logger.Debug?.Trace("Cardholder details store has {0} outdated pages", dirtyPages.Count);
                if (dirtyPages.Any()) {
                    // The request builder receives a callback that extends the keepalive by five
                    // minutes each time it is invoked.
                    var request = syncHandle.GetCardholderDetailsPageBulkUpdateRequest(dirtyPages, () => keepalive(TimeSpan.FromMinutes(5)));
                    await communicator.SendRequestAndWaitAsync(request, cancellationToken);
                }

                // Local guards are recorded only when something was sent; otherwise the override
                // stays null and the merge keeps the previous state.
                if (guardsToDelete.Any() || dirtyPages.Any())
                    Parent.m_cardholderDetailsGuards = localGuards;
            }
        }
    }
}
