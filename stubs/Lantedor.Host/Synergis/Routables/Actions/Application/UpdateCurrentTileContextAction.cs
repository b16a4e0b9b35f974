// Stand-in for the host platform's action telling the application which tile is current.
namespace Lantedor.Synergis.Routables.Actions.Application
{
    public class UpdateCurrentTileContextAction : Lantedor.Synergis.Routables.Actions.RoutableAction
    {
        /// <summary>The tile's number (1 for the first).</summary>
        public int TileId { get; set; }

        /// <summary>How many tiles the layout shows.</summary>
        public int NumberOfTiles { get; set; }

        public int MonitorId { get; set; }

        /// <summary>The logical id of what the tile shows (0: nothing).</summary>
        public int ContentId { get; set; }

        public Lantedor.Synergis.Common.Enumerations.EntityType ContentEntityType { get; set; }

        public Lantedor.Sentinel.Common.Config.Enumerations.VideoMode VideoMode { get; set; }
    }
}
