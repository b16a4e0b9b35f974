/*
 * Tests for tile patterns. They cover saving Patterns.xml to a temporary machine data folder
 * chosen by environment variable, reading it back, default pattern choice, conversion between span
 * lists and editor tiles, and XML serialization. DataFolder's static initializer sets the variable
 * before any test touches TilePattern. Every test shares the static pattern list, hence the
 * assembly attribute.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Lantedor.Synergis.Tiles;
using Lantedor.Synergis.Tiles.Designer;
using Xunit;

// The patterns are one list per process (TilePattern.Patterns): the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Lantedor.Platform.Tiles.Tests
{
    /// <summary>The machine-wide data folder that holds Patterns.xml: a fresh folder, named before the host first reads it.</summary>
    internal static class DataFolder
    {
        /// <summary>
        /// The initializer runs Create once, the first time DataFolder is used.
        /// </summary>
        internal static readonly string Path = Create();

        private static string Create()
        {
            // The "N" format gives 32 hex digits with no hyphens, so each run writes to a new
            // folder.
            string path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "tiles-" + Guid.NewGuid().ToString("N"));
            System.IO.Directory.CreateDirectory(path);
            Environment.SetEnvironmentVariable("LANTEDOR_MACHINE_APPLICATION_DATA", path);
            return path;
        }

        internal static void Save(params TilePattern[] patterns)
        {
            // Reading Path forces Create to run, and so sets the environment variable, before
            // SavePatterns picks the folder.
            Assert.NotNull(Path);
            TilePattern.SavePatterns(patterns.ToList());
        }

        internal static TilePattern Pattern(string name, int rows, int columns, bool extended = false)
        {
            // The grid is built first; the name and the extended flag are set on it afterwards.
            TilePattern pattern = TilePattern.CreatePattern(rows, columns);
            pattern.Name = name;
            pattern.Extended = extended;
            return pattern;
        }
    }

    public class PatternTests
    {
        [Fact]
        public void SavedPatternsAreReadBackFromPatternsXmlWithTheirCategoryText()
        {
            // A 1x2 grid holds two tiles of one column each, which is why the spans read back as
            // {1, 1}.
            TilePattern wide = DataFolder.Pattern("wide", 1, 2);
            wide.CategoryID = 1234;
            DataFolder.Save(wide, new TilePattern("quad", "Mine"));

            Assert.True(File.Exists(Path.Combine(DataFolder.Path, "Patterns.xml")));
            // Patterns is reread from the file and keeps the saved order.
            var patterns = TilePattern.Patterns;
            Assert.Equal(new[] { "wide", "quad" }, patterns.Select(p => p.Name));
            Assert.Equal("1234", patterns[0].Category); // the localized text of its category id
            Assert.Equal(new[] { 1, 1 }, patterns[0].ColumnSpans);
            Assert.Equal(4, patterns[1].Count);
        }

        [Fact]
        public void AnUnreadablePatternsFileGivesNoPatterns()
        {
            // The XML is cut off mid-element, so it cannot be parsed.
            File.WriteAllText(Path.Combine(DataFolder.Path, "Patterns.xml"), "<ArrayOfTilePattern><TilePattern>");
            // Marks the cached list stale so that the next Patterns read goes to the file.
            TilePattern.SetPatternsOutOfDate();

            Assert.Empty(TilePattern.Patterns);
            // A bad fragment gives null rather than an exception.
            Assert.Null(TilePattern.Deserialize("<TilePattern>"));
        }

        [Fact]
        public void DefaultPatternIsTheSmallestGridHoldingTheTilesUpToSixteen()
        {
            // 7 tiles do not fit 2x2 (4 tiles) but do fit 3x3 (9 tiles).
            Assert.Equal("3x3 pattern", TilePattern.GetDefaultPattern(7).Name);
            // 20 is above 16, so the choice stops at 4x4.
            Assert.Equal("4x4 pattern", TilePattern.GetDefaultPattern(20).Name);
            // No tiles gives the shared single-tile pattern instance.
            Assert.Same(TilePattern.SinglePattern, TilePattern.GetDefaultPattern(0));
        }

        [Fact]
        public void EditorTilesGoBackIntoThePatternTheyCameFrom()
        {
            // 2x2: the first tile spans the top row, two tiles share the bottom row.
            var pattern = new TilePattern { Columns = 2, Rows = 2, ColumnSpans = { 2, 1, 1 }, RowSpans = { 1, 1, 1 } };

            // Positions and sizes are fractions of the grid. The top tile spans both columns of
            // one row, giving width 1.0 and height 0.5.
            var tiles = TilesPatternEditorPresenter.TilesFromPattern(pattern);
            Assert.Equal(new[] { (0.0, 0.0, 1.0, 0.5), (0.0, 0.5, 0.5, 0.5), (0.5, 0.5, 0.5, 0.5) },
                tiles.Select(t => (t.PosX, t.PosY, t.Width, t.Height)));

            // In any order, the tiles come back top to bottom, left to right, as the layout places them.
            var edited = new TilePattern();
            // Reversing the list shows that applying the tiles does not depend on their order.
            tiles.Reverse();
            Assert.True(TilesPatternEditorPresenter.ApplyTilesToPattern(tiles, edited));
            Assert.Equal((2, 2), (edited.Columns, edited.Rows));
            Assert.Equal(new[] { 2, 1, 1 }, edited.ColumnSpans);
            Assert.Equal(new[] { 1, 1, 1 }, edited.RowSpans);
        }

        [Fact]
        public void TilesOnNoGridLeaveThePatternAsItWas()
        {
            var pattern = TilePattern.CreatePattern(1, 1);
            // Edges at 0.123 fall on no whole-grid line.
            var tiles = new List<PatternDesignerTilePresenter> { new PatternDesignerTilePresenter(0, 0, 0.123, 1), new PatternDesignerTilePresenter(0.123, 0, 0.877, 1) };

            Assert.False(TilesPatternEditorPresenter.ApplyTilesToPattern(tiles, pattern));
            // A failed apply leaves the 1x1 pattern as it was.
            Assert.Equal((1, 1, 1), (pattern.Columns, pattern.Rows, pattern.Count));
        }

        [Fact]
        public void ASpanPastTheGridIsCutAtItsEdgeAndATileWithNoFreeCellIsLeftOut()
        {
            // The first tile asks for 3 columns in a 2-column grid. The second tile has no free
            // cell left in the single row.
            var pattern = new TilePattern { Columns = 2, Rows = 1, ColumnSpans = { 3, 1 }, RowSpans = { 1, 1 } };

            var tile = Assert.Single(TilesPatternEditorPresenter.TilesFromPattern(pattern));
            // The cut span fills the row: 2 of 2 columns gives width 1.0.
            Assert.Equal((0.0, 1.0), (tile.PosX, tile.Width));
        }

        [Fact]
        public void APatternSavedWithALayoutReadsBackTheSame()
        {
            var pattern = new TilePattern { Name = "L", Category = "Mine", Columns = 2, Rows = 2, ColumnSpans = { 1, 1, 2 }, RowSpans = { 2, 1, 1 } };

            var read = TilePattern.Deserialize(pattern.Serialize());
            // The span lists are checked apart from Equals, so the layout order itself has to
            // survive Serialize and Deserialize.
            Assert.Equal(pattern, read);
            Assert.Equal(new[] { 1, 1, 2 }, read.ColumnSpans);
            Assert.Equal(new[] { 2, 1, 1 }, read.RowSpans);
        }
    }
}
