/*
 * Declares progress tracking for Gpack items. Items are registered with an auto-update flag, and
 * each item's status changes together with optional validation results. GetProgress returns
 * InstallationProgressInfo for a request date given in UTC. Events carry progress changes,
 * completion and requests to install the updater service.
 */
using System;
using TelroTo.Business.Model;
using TelroTo.Business.Model.Events;
using TelroTo.Business.Model.Items;
using TelroTo.Common;

namespace TelroTo.Business.Installers
{
    public interface IGpackItemProgressManager
    {
        event EventHandler<ItemInstallationProgressArgs> GpackItemProgressChanged;
        event EventHandler<InstallationCompletedEventArgs> InstallationCompleted;
        event EventHandler<GpackItemProgressArgs> UpdaterServiceInstallationRequested;

        void ClearProgress();
        InstallationProgressInfo GetProgress(DateTime requestDateUtc);
        /// <summary>
        /// validationResults defaults to null, so a status change can be reported without
        /// validation data.
        /// </summary>
        void ChangeGpackItemProgressStatus(GpackItem item, InstallationProgress progress, InstallationValidations validationResults = null);
        void RequestUpdaterServiceInstallation(GpackItem updateToolItem);
        void RegisterItemsForProgress(GpackItems itemsToRegister, bool isAutoUpdate);
    }
}
