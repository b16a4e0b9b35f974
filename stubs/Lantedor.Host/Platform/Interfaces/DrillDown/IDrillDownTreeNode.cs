// Stand-in for the host platform's Lantedor.Platform.Interfaces.DrillDown.IDrillDownTreeNode: a node of a drill-down tree.
using System.Windows.Controls;

namespace Lantedor.Platform.Interfaces.DrillDown
{
    public interface IDrillDownTreeNode : IDrillDownCommon
    {
        bool CanNavigateTo { get; }

        TreeViewItem ToTreeViewItem();
    }
}
