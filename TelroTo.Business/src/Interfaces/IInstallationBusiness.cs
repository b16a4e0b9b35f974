/*
 * Declares the installation workflow. Items install as an awaitable Task, optionally as an
 * auto-update, and an interrupted installation resumes as a Task too. Installation requests and
 * their latest results can be read back, and additional information is supplied as string
 * key/value pairs. Failure and failed-reboot states are adjusted through dedicated calls. Seven
 * events report item progress, completion, Security Center activation, system id refresh, reboot
 * need, the Gus shortcut and service restart.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using TelroTo.Business.Model;
using TelroTo.Business.Model.Events;
using TelroTo.Business.Model.Items;
using TelroTo.Business.Model.Updates;
using TelroTo.Common;
// ReSharper disable UnusedMemberInSuper.Global

namespace TelroTo.Business.Interfaces
{
    public interface IInstallationBusiness
    {
        event EventHandler<ItemInstallationProgressArgs> GpackItemProgressChanged;
        event EventHandler<InstallationCompletedEventArgs> InstallationCompleted;
        event EventHandler<SecurityCenterActivationArgs> SecurityCenterActivation;
        event EventHandler<EventArgs> RefreshSystemId;
        event EventHandler<EventArgs> InstallationNeedsReboot;
        event EventHandler<EventArgs> FixGusShortcut;
        event EventHandler ServiceRestarting;

        void CompleteInstallation();
        void Initialize();
        Task Install(GpackItems items, bool autoUpdate = false);
        /// <summary>
        /// This returns a List&lt;GpackItem&gt; taken from the given items, mirroring the installer
        /// manager's call of similar name.
        /// </summary>
        List<GpackItem> RequireAdditionalInformation(GpackItems items);
        Task ResumeInstallation();
        List<GpackItem> GetItemsFromInstallationRequest();
        InstallationRequests GetLatestInstallationResults();
        /// <summary>
        /// This takes a Dictionary of string keys and values, the same key/value shape that
        /// ISettingBusiness.ManageAdditionalInformation accepts as an IDictionary.
        /// </summary>
        void SetAdditionalInformation(Dictionary<string, string> additionalInformation);
        void CreateDownloadRequest(GpackItems items, bool autoUpdate);
        bool IsSecurityCenterInstallationSuccessful();
        void AdjustInstallationStateWhenRebootFailed();
        void HandleScInstallationFailure(InstallationErrorCode errorCode);
        bool DoesPreviousInstallationContainGusWithApiVersionZero();
        /// <summary>
        /// This is a read-only property, unlike the methods around it.
        /// </summary>
        bool HasPendingInstallation { get; }
        bool CanSelfUpdateProceed(IEnumerable<Update> updates);
        /// <summary>
        /// This takes an InstallationRequest, the same type that GetInstallationRequest returns.
        /// </summary>
        bool HasInstallationSucceeded(InstallationRequest installationRequest);
        InstallationRequest GetInstallationRequest();
    }
}
