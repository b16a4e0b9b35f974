// Stand-in for the host platform's tiles an alarm may be shown in.
namespace Lantedor.Synergis.Common.Interfaces.Tiles
{
    public enum AlarmMonitoredMode
    {
        FreeTileOnly,
        AnyTile,
    }
}
