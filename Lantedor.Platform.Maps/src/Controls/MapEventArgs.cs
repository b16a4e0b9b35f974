using System;

namespace Lantedor.Platform.Maps.Controls
{
    /// <summary>
    /// Specifies arguments for the map changed event.
    /// </summary>
    public class MapEventArgs: EventArgs
    {
        /// <summary>
        /// Gets or sets the map identifier.
        /// </summary>
        /// <value>The map identifier.</value>
        public Guid MapId { get; set; }

        /// <summary>
        /// Gets or sets the map parent identifier.
        /// </summary>
        /// <value>The parent identifier.</value>
        public Guid ParentId { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:MapEventArgs"/> class.
        /// </summary>
        /// <param name="mapId">The map identifier.</param>
        /// <param name="parentId">The parent identifier.</param>
        public MapEventArgs(Guid mapId, Guid parentId = new Guid())
        {
            // If parentId is omitted, new Guid() makes ParentId equal Guid.Empty. The public
            // setters let handlers replace either value.
            MapId = mapId;
            ParentId = parentId;
        }
    }
}
