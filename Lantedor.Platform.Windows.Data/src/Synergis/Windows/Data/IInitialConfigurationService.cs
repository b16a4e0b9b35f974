/*
 * Service on which initial configuration wizard pages register and unregister. Each page is
 * disposable, states whether it is available and gives a priority.
 */
using Lantedor.Windows.Controls.Wizards;
using Lantedor.Workspace;
using Lantedor.Workspace.Services;
using System;

namespace Lantedor.Synergis.Windows.Data
{
    public interface IInitialConfigurationService : IService, IWorkspaceExtension
    {
        void RegisterWizardPage(IInitialConfigurationWizardPage page);
        void UnregisterWizardPage(IInitialConfigurationWizardPage page);
    }

    public interface IInitialConfigurationWizardPage : IWizardPage, IDisposable
    {
        bool IsAvailable { get; }
        int Priority { get; }
    }
}
