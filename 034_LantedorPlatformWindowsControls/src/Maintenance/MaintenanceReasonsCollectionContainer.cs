using System.Collections.ObjectModel;

namespace Lantedor.Platform.Windows.Controls.Maintenance
{
    /// <summary>
    /// The maintenance reasons a dialog offers, in the order shown.
    /// </summary>
    public class MaintenanceReasonsCollectionContainer
    {
        public ObservableCollection<MaintenanceReasonsItem> MaintenanceReasonsItems { get; } = new ObservableCollection<MaintenanceReasonsItem>();
    }
}
