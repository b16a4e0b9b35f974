using Lantedor.Platform.Interfaces.Maps;
using Lantedor.Synergis.Common.Interfaces.Tiles;
using Lantedor.Epsilon.Common.Interfaces.Pages;

namespace Lantedor.Platform.Maps.Controls
{
    /// <summary>
    /// Internal light version of the map control context.
    /// </summary>
    public sealed class MapControlContext: IMapControlContext
    {
        /// <inheritdoc />
        public ITileContentGroup ContentGroup { get; private set; }

        /// <inheritdoc />
        public ITileContent Content { get; private set; }

        /// <inheritdoc />
        public bool EditMode { get; private set; }

        /// <inheritdoc />
        public IPage Page { get; private set; }
        
        /// <inheritdoc />
        public ITileState TileState { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="MapControlContext"/> class.
        /// </summary>
        /// <param name="page">The page</param>
        /// <param name="tileState">The tile state.</param>
        /// <param name="contentGroup">the tile content group containing the content.</param>
        /// <param name="content">The content.</param>
        /// <param name="editMode">The editing mode</param>
        public MapControlContext(IPage page, ITileState tileState, ITileContentGroup contentGroup, ITileContent content, bool editMode)
        {
            // All values are stored as given, without null checks, and the private setters leave
            // them unchanged after construction.
            Page = page;
            TileState = tileState;
            ContentGroup = contentGroup;
            Content = content;
            EditMode = editMode;
        }
    }
}
