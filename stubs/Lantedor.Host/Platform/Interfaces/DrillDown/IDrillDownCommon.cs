// Stand-in for the host platform's Lantedor.Platform.Interfaces.DrillDown.IDrillDownCommon: what a drill-down and its tree nodes share.
namespace Lantedor.Platform.Interfaces.DrillDown
{
    public interface IDrillDownCommon
    {
        object ToolTip { get; set; }
    }
}
