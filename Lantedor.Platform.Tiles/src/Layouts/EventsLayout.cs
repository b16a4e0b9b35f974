namespace Lantedor.Synergis.Tiles.Layouts
{
    /// <summary>
    /// Base of the tile layouts whose tiles follow the events of the system (the tile context and
    /// command handling are the tile layout's).
    /// </summary>
    public abstract class EventsLayout : TileLayout
    {
    }
}
