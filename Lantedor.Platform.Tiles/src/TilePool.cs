namespace Lantedor.Synergis.Tiles
{
    using Lantedor.Synergis.Common.Interfaces.Tiles;
    using Lantedor.Utils;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    /// The <see cref="TilePool"/> singleton class represents a giant tile pool circumventing the 
    /// closeless nature of <see cref="ITileViewer"/>s.
    /// </summary>
    [SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Ignore.")]
    public static class TilePool
    {
        /// <summary>
        /// A static list without locking, so every call is expected on a single thread.
        /// </summary>
        private static readonly List<Tile> m_tiles = new List<Tile>();

        /// <summary>
        /// Weak delegates keep this static event from keeping subscribers alive; null means no
        /// subscribers.
        /// </summary>
        private static WeakMulticastDelegate m_wkeModified;

        /// <summary>
        /// Gets the number of tiles in this pool.
        /// </summary>
        public static int Count => m_tiles.Count;

        /// <summary>
        /// Gets a read-only list of all the tiles in this pool.
        /// </summary>
        public static IList<Tile> Tiles => new ReadOnlyCollection<Tile>(m_tiles);

        /// <summary>
        /// Raised when this tile pool has been modified (Add/Clear/Remove).
        /// </summary>
        public static event EventHandler Modified
        {
            add { m_wkeModified = WeakMulticastDelegate.CombineUnique(m_wkeModified, value); }
            remove { m_wkeModified = WeakMulticastDelegate.Remove(m_wkeModified, value); }
        }

        /// <summary>
        /// Adds a <see cref="Tile"/> to this <see cref="TilePool"/>.
        /// </summary>
        /// <param name="tile">The tile.</param>
        public static void Add(Tile tile)
        {
            // The exception carries no parameter name.
            if (tile == null)
            {
                throw new ArgumentNullException();
            }

            m_tiles.Add(tile);
            RaiseModified();
        }

        /// <summary>
        /// Adds an array of <see cref="Tile"/> to this <see cref="TilePool"/>.
        /// </summary>
        /// <param name="tiles">The tiles.</param>
        public static void Add(IList<Tile> tiles)
        {
            if (tiles == null)
            {
                throw new ArgumentNullException();
            }

            // Elements are neither null-checked nor de-duplicated; Modified is raised once for the
            // whole batch.
            foreach (var tile in tiles)
            {
                m_tiles.Add(tile);
            }

            RaiseModified();
        }

        /// <summary>
        /// Removes all the tiles.
        /// </summary>
        public static void Clear()
        {
            // Only Clear disposes tiles. If a Dispose throws, the list is not cleared and Modified
            // is not raised.
            foreach (var tile in m_tiles)
            {
                tile.Dispose();
            }

            m_tiles.Clear();
            RaiseModified();
        }

        /// <summary>
        /// Gets a <see cref="Tile"/> from a specified index.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <returns></returns>
        public static Tile Get(int index)
        {
            // An index outside 0..Count-1 throws ArgumentOutOfRangeException.
            return m_tiles[index];
        }

        /// <summary>
        /// Removes an array of tiles.
        /// </summary>
        /// <param name="tiles">The tiles.</param>
        public static void Remove(IList<Tile> tiles)
        {
            if (tiles == null)
            {
                throw new ArgumentNullException();
            }

            foreach (var tile in new List<Tile>(tiles))
            {
                // Removes only the first occurrence; tiles not in the pool are ignored and are not
                // disposed. Modified is raised even if nothing was removed.
                m_tiles.Remove(tile);
            }

            RaiseModified();
        }

        /// <summary>
        /// Removes a specific tile.
        /// </summary>
        /// <param name="tile">The tile.</param>
        public static void Remove(Tile tile)
        {
            if (tile == null)
            {
                throw new ArgumentNullException();
            }

            // Removes only the first occurrence and does not dispose the tile; Modified is raised
            // even if the tile was not in the pool.
            m_tiles.Remove(tile);
            RaiseModified();
        }

        /// <summary>
        /// Raises the modified event.
        /// </summary>
        private static void RaiseModified()
        {
            if (m_wkeModified != null)
            {
                m_wkeModified.InvokeSafe(null, EventArgs.Empty);
            }
        }
    }
}
