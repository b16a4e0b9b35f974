using System.Collections.ObjectModel;
using Lantedor.Epsilon.Common.Interfaces.Workspace;

namespace Lantedor.Platform.Windows.Controls.Maintenance
{
    /// <summary>
    /// The maintenance reasons a dialog offers, in the order shown.
    /// </summary>
    public class MaintenanceReasonsCollectionContainer
    {
        public ObservableCollection<MaintenanceReasonsItem> MaintenanceReasonsItems { get; } = new ObservableCollection<MaintenanceReasonsItem>();

        /// <summary>
        /// The workspace the reasons are offered in.
        /// </summary>
        public IWorkspace Workspace { get; private set; }

        /// <summary>
        /// Starts the list over for the given workspace: the reasons of an earlier initialization are dropped, so the
        /// dialog can put its own default first.
        /// </summary>
        public void Initialize(IWorkspace workspace)
        {
            Workspace = workspace;
            MaintenanceReasonsItems.Clear();
        }
    }
}
