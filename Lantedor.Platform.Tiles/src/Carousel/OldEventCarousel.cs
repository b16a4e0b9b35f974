using System.Collections.Generic;

using Lantedor.Synergis.Common.Interfaces.Tiles;

namespace Lantedor.Synergis.Tiles.Carousel
{
    /// <summary>
    ///     A carousel that tries to display a new event in a specific tile, ignoring if the tile
    ///     is actually free or not.  Otherwise, it moves the current tiles one position to the left
    /// </summary>
    public class OldEventCarousel : EventCarousel
    {
        #region Virtual methods

        /// <summary>
        ///     Gets the destination tile in tracking state
        /// </summary>
        /// <param name="tileId">
        ///     The destination tile ID, specified by a user
        /// </param> <param name="excludedTiles">The list of tiles to exclude</param>
        /// <returns>The destination tile state</returns>
        protected override TileState GetDestinationTile(int tileId, IList<int> excludedTiles)
        {
            TileState destTile = null;

            // Only States.Count bounds the chosen id here. excludedTiles is not used by this
            // carousel.
            if (tileId > 0 && tileId <= Layout.States.Count)
            {
                destTile = Layout.States[tileId - 1] as TileState;
                if (destTile != null && !destTile.IsTracking)
                {
                    destTile = null;
                }
            }

            // Unlike the base class, an invalid or non-tracking chosen tile falls back to any
            // tracking tile.
            if (destTile == null)
            {
                destTile = Layout.FindTrackingTile() as TileState;
            }
            return destTile;
        }

        /// <summary>
        ///     Shows the content in the specified tile state.
        /// </summary>
        /// <param name="state">The tile state.</param>
        /// <param name="tileContent">Content of the tile.</param>
        /// <param name="tileIsSpecified">flag indicating if the tile is specified</param>
        protected override void ShowContent(TileState state, ITileContentGroup tileContent, bool tileIsSpecified)
        {
            // The index is taken before shifting, so the new content lands at the position the
            // destination tile had before the carousel moved.
            int index = Layout.States.IndexOf(state);

            // The carousel shifts only when the tile was picked automatically. A user-chosen tile
            // is overwritten in place.
            if (!tileIsSpecified)
            {
                ShiftCarousel();
            }

            // Apply and blink the tile
            Layout.ApplyCarouselContent(tileContent, index);
            Layout.States[index].Blink();
        }
        #endregion Virtual methods
    }
}
