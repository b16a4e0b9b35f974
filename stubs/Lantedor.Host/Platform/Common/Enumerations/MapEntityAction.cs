// Stand-in for the host platform's action taken when an entity is chosen on a map (Lantedor.Platform.Common.Enumerations.MapEntityAction).
namespace Lantedor.Platform.Common.Enumerations
{
    public enum MapEntityAction
    {
        None,
        DoNothing,
        Show,
        ShowInNewWindow,
        OpenTile,
        SelectOnMap,
        DisplayInTile,
        DisplayInNewTask,
        DisplayBestVideoSource,
        DisplayOnMonitor,
        DisplayOnMultiSessionMonitor,
        OpenMonitor,
        OpenMonitorWithHighlights,
    }
}
