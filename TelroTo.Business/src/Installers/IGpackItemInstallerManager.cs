/*
 * Declares Gpack item installation. InstallItems takes a whole batch, and
 * RequireAdditionnalInformation returns the subset of a batch as a list. Completion is checked and
 * handled per item together with an InstallationProgress. Four events let subscribers react to
 * Security Center activation, system id refresh, a reboot need and the Gus shortcut.
 */
using System;
using System.Collections.Generic;
using TelroTo.Business.Model;
using TelroTo.Business.Model.Events;
using TelroTo.Business.Model.Items;
using TelroTo.Common;
// ReSharper disable UnusedMemberInSuper.Global

namespace TelroTo.Business.Installers
{
    public interface IGpackItemInstallerManager
    {
        event EventHandler<SecurityCenterActivationArgs> SecurityCenterActivation;
        event EventHandler<EventArgs> RefreshSystemId;
        event EventHandler<EventArgs> InstallationNeedsReboot;
        event EventHandler<EventArgs> FixGusShortcut;

        void InstallItems(GpackItems items);
        List<GpackItem> RequireAdditionnalInformation(GpackItems items);
        bool IsInstallationCompleted(GpackItem item);
        void ManageInstallationCompletion(GpackItem item, InstallationProgress installationProgress);
    }
}
