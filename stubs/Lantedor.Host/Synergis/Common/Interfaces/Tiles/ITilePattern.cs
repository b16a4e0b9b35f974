// Stand-in for the host platform's Lantedor.Synergis.Common.Interfaces.Tiles.ITilePattern (pattern of tiles (how a canvas is divided)).
namespace Lantedor.Synergis.Common.Interfaces.Tiles
{
    public interface ITilePattern
    {
        string Name { get; }

        string Category { get; }

        int Rows { get; }

        int Columns { get; }

        /// <summary>The height of each row, in grid units.</summary>
        System.Collections.Generic.List<int> RowSpans { get; }

        /// <summary>The width of each column, in grid units.</summary>
        System.Collections.Generic.List<int> ColumnSpans { get; }

        /// <summary>The number of tiles.</summary>
        int Count { get; }

        /// <summary>Whether the pattern is one the product ships.</summary>
        bool Default { get; set; }

        bool Extended { get; set; }

        bool IsAvailable { get; }

        /// <summary>The pattern as the text it is saved as.</summary>
        string Serialize();
    }
}
