/*
 * Tracks installation progress for a set of gpack items and raises events as it changes.
 * RegisterItemsForProgress builds one progress entry per item, fails entries whose item has a
 * blank hash, and recomputes completion. ChangeGpackItemProgressStatus later finds an entry by
 * case-insensitive hash, updates it, raises GpackItemProgressChanged and recomputes completion,
 * which raises InstallationCompleted whenever every entry is InstalledSuccess or InstalledFailed.
 * GetProgress returns a time-filtered snapshot, and ClearProgress drops the shared state only once
 * it is completed. Status changes that arrive before any registration are ignored.
 */
namespace TelroTo.Business.Installers
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;

    using TelroTo.Business.Model;
    using TelroTo.Business.Model.Events;
    using TelroTo.Business.Model.Items;
    using TelroTo.Common;
    using TelroTo.Common.Logging;
    using TelroTo.Common.Resources;

    public class GpackItemProgressManager : IGpackItemProgressManager
    {
        private readonly ILoggerHelper m_logger;
        /// <summary>
        /// Serializes the hash lookup, registration, completion checks, snapshots and clearing that
        /// work on m_installationProgressInfo.
        /// </summary>
        private readonly object m_progressLock = new object();

        /// <summary>
        /// Null before the first registration and again after ClearProgress discards a completed
        /// run.
        /// </summary>
        internal InstallationProgressInfo m_installationProgressInfo;

        /// <summary>
        /// Initializes a new instance of the <see cref="GpackItemProgressManager"/> class.
        /// </summary>
        /// <param name="logHelperFactory">The log helper factory.</param>
        public GpackItemProgressManager(ILogHelperFactory logHelperFactory)
        {
            m_logger = logHelperFactory.CreateLoggerHelper("GpackItemProgressManager");
        }

        public event EventHandler<ItemInstallationProgressArgs> GpackItemProgressChanged;

        public event EventHandler<InstallationCompletedEventArgs> InstallationCompleted;

        public event EventHandler<GpackItemProgressArgs> UpdaterServiceInstallationRequested;

        #region Public Methods

        /// <summary>
        /// Changes the item progress status.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="progress">The progress.</param>
        /// <param name="validationResults">The validation results.</param>
        public void ChangeGpackItemProgressStatus(GpackItem item, InstallationProgress progress, InstallationValidations validationResults = null)
        {
            try
            {
                // With no registered entries there is nothing to match, so a status change
                // arriving first is dropped without logging.
                if (m_installationProgressInfo?.ItemsToInstall == null)
                {
                    return;
                }

                m_logger.TraceInformation(CommonResources.STE_LOG_CHANGING_INSTALLATION_PROGRESS, item.Name, progress);

                ItemInstallationProgress itemProgress;
                lock (m_progressLock)
                {
                    // Entries are matched by hash, not by reference or name. Entries with a null
                    // item or a blank hash never match. Case is ignored, so "AB12" matches "ab12".
                    // If two entries share a hash, only the first registered one is updated.
                    itemProgress = m_installationProgressInfo.ItemsToInstall.FirstOrDefault(progressItem => !string.IsNullOrWhiteSpace(progressItem?.GpackItem?.Hash)
                                                                                                             && progressItem.GpackItem.Hash.Equals(item.Hash, StringComparison.InvariantCultureIgnoreCase));
                }

                // The item was never registered, or its hash differs from every entry, so no event
                // is raised and completion is not rechecked.
                if (itemProgress == null)
                {
                    m_logger.TraceWarning(CommonResources.STE_LOG_ITEM_PROGRESS_MANAGEMENT_FAILED, item.Name);
                    return;
                }

                itemProgress.Progress = progress;
                itemProgress.ValidationResults = validationResults;
                itemProgress.LastProgressDateTimeUtc = DateTime.UtcNow;

                // The reboot flag only ever turns on here: a later item that needs no reboot does
                // not clear it.
                if (item.InstallationNeedsReboot)
                {
                    m_installationProgressInfo.InstallationNeedsReboot = true;
                }

                // The per-item event fires before the completion check, so listeners see the last
                // item's final status before InstallationCompleted.
                InvokeGpackItemProgressChanged(new ItemInstallationProgressArgs(itemProgress));
                RefreshGlobalInstallationProgress();
            }
            catch (Exception ex)
            {
                // Any exception is logged and swallowed, including one thrown by an event handler,
                // so the caller never sees a failure.
                m_logger.TraceError(ex, CommonResources.STE_LOG_FAIL_CHANGING_PROGESS);
            }
        }

        /// <summary>
        /// Clears the progress.
        /// </summary>
        [ExcludeFromCodeCoverage]
        public void ClearProgress()
        {
            // Only a completed run is discarded. An in-progress run keeps its entries.
            ManageProgressInstance();
        }

        /// <summary>
        /// Gets the progress.
        /// </summary>
        /// <param name="requestDateUtc">The request date UTC.</param>
        /// <returns></returns>
        public InstallationProgressInfo GetProgress(DateTime requestDateUtc)
        {
            lock (m_progressLock)
            {
                if (m_installationProgressInfo == null)
                {
                    return null;
                }

                // The snapshot is a new object with a new list, but the list holds the same entry
                // objects as the shared state. IsAutoUpdate and InstallationNeedsReboot are not
                // set on it.
                return new InstallationProgressInfo
                {
                    IsCompleted = m_installationProgressInfo.IsCompleted,
                    ItemsToInstall = FilterProgressItems(m_installationProgressInfo.ItemsToInstall, requestDateUtc)
                };
            }
        }

        /// <summary>
        /// Registers the items for progress.
        /// </summary>
        /// <param name="itemsToRegister">The items to register.</param>
        /// <param name="isAutoUpdate">if set to <c>true</c> [is automatic update].</param>
        public void RegisterItemsForProgress(GpackItems itemsToRegister, bool isAutoUpdate)
        {
            // Each entry starts from the item's own InstallationState and validations. Items that
            // are already InstalledSuccess or InstalledFailed therefore count toward completion at
            // once.
            var progresses = itemsToRegister.Items.Select(gpackItem => new ItemInstallationProgress
            {
                GpackItem = gpackItem,
                LastProgressDateTimeUtc = DateTime.UtcNow,
                Progress = gpackItem.InstallationState,
                ValidationResults = gpackItem.Validations
            }).ToList();

            // Replaces any earlier item list rather than appending to it.
            RegisterNewProgressItems(progresses, isAutoUpdate);
        }

        /// <summary>
        /// Requests the updater service installation.
        /// </summary>
        /// <param name="updateToolItem">The updater item.</param>
        public void RequestUpdaterServiceInstallation(GpackItem updateToolItem)
        {
            try
            {
                m_logger.TraceInformation(string.Format(CommonResources.STE_LOG_REQUEST_UPDATER_SERVICE_INSTALLATION, updateToolItem.Name));

                var progressEventArgs = new GpackItemProgressArgs
                {
                    GpackItem = updateToolItem,
                    InstallationProgress = InstallationProgress.ReadyForInstallation
                };

                lock (m_progressLock)
                {
                    // Setting IsCompleted lets a later ClearProgress discard the state even while
                    // items are pending. Unlike RefreshGlobalInstallationProgress, it raises no
                    // InstallationCompleted.
                    m_installationProgressInfo.IsCompleted = true;
                }

                InvokeUpdaterServiceInstallationRequested(progressEventArgs);
            }
            catch (Exception ex)
            {
                // Failures are logged and swallowed, and UpdaterServiceInstallationRequested is
                // then not raised.
                m_logger.TraceError(ex, CommonResources.STE_LOG_ERROR_STARTING_UPDATE_GUS);
            }
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Keeps entries updated at or after the request time. An entry stamped exactly at
        /// requestDateTimeUtc is kept, and one a tick earlier is dropped. Passing DateTime.MinValue
        /// returns every entry. DateTime.CompareTo compares ticks and ignores Kind.
        /// </summary>
        private static List<ItemInstallationProgress> FilterProgressItems(IEnumerable<ItemInstallationProgress> allProgress, DateTime requestDateTimeUtc)
        {
            var newItems = new List<ItemInstallationProgress>();
            foreach (var item in allProgress)
            {
                if (item.LastProgressDateTimeUtc.CompareTo(requestDateTimeUtc) >= 0)
                {
                    newItems.Add(item);
                }
            }
            return newItems;
        }

        /// <summary>
        /// Invokes the gpack item progress changed event.
        /// </summary>
        /// <param name="eventArgs">The <see cref="ItemInstallationProgressArgs"/> instance containing the event data.</param>
        private void InvokeGpackItemProgressChanged(ItemInstallationProgressArgs eventArgs)
        {
            // Copying the delegate to a local first means an unsubscribe between the null check
            // and the call cannot cause a null invocation.
            var handler = GpackItemProgressChanged;
            handler?.Invoke(this, eventArgs);
        }

        private void InvokeInstallationCompleted(InstallationCompletedEventArgs args)
        {
            var handler = InstallationCompleted;
            handler?.Invoke(this, args);
        }

        /// <summary>
        /// Invokes the updater service installation requested.
        /// </summary>
        /// <param name="eventArgs">The <see cref="GpackItemProgressArgs"/> instance containing the event data.</param>
        private void InvokeUpdaterServiceInstallationRequested(GpackItemProgressArgs eventArgs)
        {
            var handler = UpdaterServiceInstallationRequested;
            handler?.Invoke(this, eventArgs);
        }

        /// <summary>
        /// Manages the progress instance.
        /// </summary>
        private void ManageProgressInstance()
        {
            lock (m_progressLock)
            {
                if (m_installationProgressInfo == null || !m_installationProgressInfo.IsCompleted)
                {
                    return;
                }

                m_installationProgressInfo = null;
            }
        }

        /// <summary>
        /// Refreshes the global installation progress.
        /// </summary>
        private void RefreshGlobalInstallationProgress()
        {
            lock (m_progressLock)
            {
                // All returns true on an empty list, so registering zero items marks the run
                // completed and raises InstallationCompleted at once.
                m_installationProgressInfo.IsCompleted = m_installationProgressInfo.ItemsToInstall.All(x => x.Progress == InstallationProgress.InstalledSuccess
                                                                                                            || x.Progress == InstallationProgress.InstalledFailed);

                if (m_installationProgressInfo.IsCompleted)
                {
                    m_logger.TraceInformation(CommonResources.STE_LOT_INSTALLATION_COMPLETED);
                    // Handlers run while m_progressLock is held. The event fires on every refresh
                    // while all entries are final, so a status change after completion raises it
                    // again.
                    InvokeInstallationCompleted(new InstallationCompletedEventArgs(m_installationProgressInfo.IsAutoUpdate, m_installationProgressInfo.InstallationNeedsReboot));
                }
            }
        }

        /// <summary>
        /// Registers the new installation progress information.
        /// </summary>
        /// <param name="progresses">The progresses.</param>
        /// <param name="isAutoUpdate">if set to <c>true</c> [is automatic update].</param>
        private void RegisterNewProgressItems(IEnumerable<ItemInstallationProgress> progresses, bool isAutoUpdate)
        {
            lock (m_progressLock)
            {
                // The existing instance is reused, so InstallationNeedsReboot from an earlier run
                // carries over. IsCompleted is recomputed below.
                if (m_installationProgressInfo == null)
                {
                    m_installationProgressInfo = new InstallationProgressInfo();
                }

                // Copies the entries into a new list owned by the shared state.
                m_installationProgressInfo.ItemsToInstall = progresses.ToList();
                m_installationProgressInfo.IsAutoUpdate = isAutoUpdate;

                // Must run before the refresh so that entries forced to failed count toward
                // completion. A blank-hash entry can never be matched later, so failing it here is
                // what lets the run complete.
                ValidateItemsHashes(m_installationProgressInfo.ItemsToInstall);
                RefreshGlobalInstallationProgress();
            }
        }

        private void ValidateItemsHashes(IEnumerable<ItemInstallationProgress> progresses)
        {
            foreach (var itemInstallationProgress in progresses)
            {
                // Items already InstalledFailed are skipped, so they do not receive a second
                // failure detail.
                if (itemInstallationProgress?.GpackItem != null
                    && string.IsNullOrWhiteSpace(itemInstallationProgress.GpackItem.Hash)
                    && itemInstallationProgress.GpackItem.InstallationState != InstallationProgress.InstalledFailed)
                {
                    m_logger.TraceInformation(string.Format(CommonResources.STE_LOG_INSTALLATION_FAILED_INVALID_HASH, itemInstallationProgress.GpackItem.Name));
                    
                    // The item and its entry are both marked failed, and the item becomes
                    // non-installable, so both views agree.
                    itemInstallationProgress.GpackItem.AddDetail(CommonResources.STE_FAILURE_INVALID_GPACK, "Installation:Missing hash", GusErrorCode.GpackHashValueIsMissing);
                    itemInstallationProgress.GpackItem.InstallationState = InstallationProgress.InstalledFailed;
                    itemInstallationProgress.Progress = InstallationProgress.InstalledFailed;
                    itemInstallationProgress.GpackItem.IsInstallable = false;
                }
            }
        }

        #endregion Private Methods
    }
}
