// Stand-in for the host platform's Lantedor.Platform.Interfaces.UI.Pages.IEntityConfigurationPage (a plug-in's configuration page of an entity).
using System;

namespace Lantedor.Platform.Interfaces.UI.Pages
{
    public interface IEntityConfigurationPage
    {
        Guid Identifier { get; }

        int Priority { get; }

        string Text { get; }

        System.Windows.Media.ImageSource Icon { get; }

        bool HasConfigurationChanged { get; set; }

        Lantedor.Synergis.Common.Enumerations.ValidFlags MonitoredValidFlags { get; }

        event EventHandler CommitConfiguration;

        event EventHandler Modified;

        event EventHandler RollbackConfiguration;

        void RefreshPage();

        string GetDebugSummary();

        void BeginEdit();

        void EndEdit();

        bool IsRollbackNeeded(Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs.EntityInvalidatedEventArgs e, bool isRollbackNeeded);

        bool ResetState(bool removeFromCache);

        bool SaveState(bool beforeUnloading);

        void Activate();

        void Deactivate();
    }
}
