using System.Collections.Generic;

using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Synergis.Common.Interfaces.Tiles;

namespace Lantedor.Synergis.Tiles.Carousel
{
    /// <summary>
    ///     The class to display events in a tile layout
    /// </summary>
    public class EventCarousel
    {
        #region Properties

        /// <summary>
        ///     The layout specifies the tile arrangement for display
        /// </summary>
        public TileLayout Layout { get; private set; }

        /// <summary>
        ///     The workspace where the not remotable content will be built
        /// </summary>
        public IWorkspace Workspace { get; private set; }

        #endregion Properties

        #region Methods

        /// <summary>
        ///     Initialize the carousel.<br />
        ///     Sets customization options/preferences on the carousel
        /// </summary>
        /// <param name="layout">The layout</param>
        /// <param name="workspace">The workspace</param>
        public void Initialize(TileLayout layout, Workspace.IWorkspace workspace)
        {
            Guard.ArgumentNotNull(layout, "Layout");
            Guard.ArgumentNotNull(workspace, "workspace");

            Layout = layout;
            // The parameter type differs from the property type, so the cast goes through object.
            // It throws InvalidCastException at run time if the instance lacks IWorkspace.
            Workspace = (IWorkspace)(object)workspace;
        }

        /// <summary>
        ///     Shows the event in the destination tile.
        /// </summary>
        /// <param name="content">The event content.</param>
        /// <param name="tileId">The requested tile Id</param>
        /// <param name="excludedTiles">The list of tiles to exclude</param>
        public void ShowEvent(ITileContentGroup content, int tileId, IList<int> excludedTiles)
        {
            // Null content is ignored. Event content whose key is already on screen is skipped.
            // Non-event content is never treated as a duplicate.
            if (content != null && !(content is IEventContent && IsEventAlreadyDisplayed((IEventContent)content)))
            {
                TileState destTile = GetDestinationTile(tileId, excludedTiles);

                if (destTile == null)
                {
                    // No usable tile means the event is dropped without notice.
                    return;
                }

                if (destTile.IsContentSupported(content))
                {
                    // Tile ids are 1-based, and 0 or less means "let the carousel choose".
                    bool tileIsSpecified = tileId > 0;

                    ShowContent(destTile, content, tileIsSpecified);
                }
            }
        }
        #endregion Methods


        #region Virtual methods

        /// <summary>
        ///     Gets the destination tile in tracking state
        /// </summary>
        /// <param name="tileId">
        ///     The destination tile ID, specified by a user
        /// </param> <param name="excludedTiles">The list of tiles to exclude</param>
        /// <returns>the destination tile</returns>
        protected virtual TileState GetDestinationTile(int tileId, IList<int> excludedTiles)
        {
            TileState destTile = null;
            if (tileId > 0)
            {
                // The id must fall within both the pattern and the state list. For example, tileId
                // 3 maps to States[2].
                if (tileId <= Layout.Pattern.Count && tileId <= Layout.States.Count)
                {
                    destTile = Layout.States[tileId - 1] as TileState;
                    if (destTile != null && !destTile.IsTracking)
                    {
                        // A chosen tile that is not tracking yields null, so nothing is shown.
                        // There is no fallback to a free or oldest tile.
                        destTile = null;
                    }
                }
            }
            else
            {
                // Try to find a free tile
                destTile = Layout.FindFreeTile(excludedTiles) as TileState;
                if (destTile == null)
                {
                    // Try to find the oldest tile
                    destTile = Layout.FindOldestTile(excludedTiles) as TileState;
                }
            }

            return destTile;
        }

        /// <summary>
        ///     Scan for the first free tile and shift all contents between 0 and that tile.<br />
        ///     When no free tile are found, the last tile content is discarded.
        /// </summary>
        protected void ShiftCarousel()
        {
            var targetTile = 0;

            TileLayout layout = Layout;
            ITileState freeTile = layout.FindFreeTile();
            // With no free tile, the shift starts at the last tile of the pattern. If the free
            // tile is not in States, IndexOf gives -1 and nothing moves.
            int startTile = (freeTile == null) ? layout.Pattern.Count - 1 : layout.States.IndexOf(freeTile);

            // Shift the carousel
            for (int t = startTile; t > 0; t--)
            {
                // Tiles that are not tracking never become targetTile, so their content stays put.
                if (layout.States[t].IsTracking)
                {
                    // Tiles not in tracking don't shift
                    if (layout.States[targetTile].IsTracking)
                    {
                        layout.MoveContent(targetTile, t);
                    }
                    targetTile = t;
                }
            }
        }

        /// <summary>
        ///     Shows the content in the specified tile state.
        /// </summary>
        /// <param name="state">The tile state.</param>
        /// <param name="tileContent">Content of the tile.</param>
        /// <param name="tileIsSpecified">flag indicating if the tile is specified</param>
        protected virtual void ShowContent(TileState state, ITileContentGroup tileContent, bool tileIsSpecified)
        {
            // The content goes to the tile's position in States, and the tile blinks once the
            // content is applied.
            int index = Layout.States.IndexOf(state);

            // Apply and blink the tile
            Layout.ApplyCarouselContent(tileContent, index);
            Layout.States[index].Blink();
        }

        /// <summary>
        ///     Indicates if an event is already visible in another tile of the carousel
        /// </summary>
        /// <param name="eventContent"></param>
        /// <returns></returns>
        protected bool IsEventAlreadyDisplayed(IEventContent eventContent)
        {
            // Events without a key are never treated as duplicates.
            if (eventContent.Key == null)
            {
                return false;
            }

            var found = false;
            // Only the first Pattern.Count states are checked, so States must hold at least that
            // many entries.
            for (int pos = 0; pos < Layout.Pattern.Count; pos++)
            {
                var otherDataEvent = Layout.States[pos].Content as IEventContent;

                if (otherDataEvent != null && otherDataEvent.Key == eventContent.Key)
                {
                    found = true;
                    break;
                }
            }

            return found;
        }

        #endregion Virtual methods
    }
}
