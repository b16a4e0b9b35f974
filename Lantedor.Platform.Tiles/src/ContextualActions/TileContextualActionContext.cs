/*
 * Supplies the target UI element and tile state to a tile's contextual actions. Id always returns
 * the tile context Guid. State is set once by the constructor.
 */
using System;
using System.Windows;
using Lantedor.Platform.Interfaces.ContextualActions;
using Lantedor.Platform.Windows.Controls.ContextualActions;
using Lantedor.Platform.Windows.Data.ContextualActions;
using Lantedor.Synergis.Common.Interfaces.Tiles;

namespace Lantedor.Synergis.Tiles.ContextualActions
{
    public sealed class TileContextualActionContext : ContextualActionContext, ITileContextualActionContext
    {
        public override Guid Id => ContextualActionContextGuids.Tile;

        public ITileState State { get; private set; }

        public TileContextualActionContext(UIElement target, ITileState state)
            : base(target)
        {
            State = state;
        }
    }
}
