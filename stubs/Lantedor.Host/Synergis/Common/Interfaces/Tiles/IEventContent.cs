// Stand-in for the host platform's Lantedor.Synergis.Common.Interfaces.Tiles.IEventContent (not in this tree).
using System;

namespace Lantedor.Synergis.Common.Interfaces.Tiles
{
    public interface IEventContent
    {
        /// <summary>What tells the event apart from others (null: none, so never a duplicate).</summary>
        object Key { get; }

        /// <summary>The event's fields.</summary>
        Lantedor.Synergis.Common.Interfaces.Fields.FieldsCollection Fields { get; }
    }
}
