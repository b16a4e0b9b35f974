using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Lantedor.Synergis.Tiles.Designer
{
    /// <summary>
    /// The view of one tile of the pattern being designed: a bordered area the size of its tile,
    /// over which the lines a split would add are shown while the mouse is on it.
    /// </summary>
    public class PatternDesignerTileCtl : UserControl
    {
        /// <summary>The area the tile takes (dividers take its size from it).</summary>
        internal readonly Grid m_mainContainer = new Grid();

        private readonly List<TileDividersCtl> m_splitLines = new List<TileDividersCtl>();

        public PatternDesignerTileCtl(PatternDesignerTilePresenter presenter)
        {
            Presenter = presenter;
            Content = new Border
            {
                BorderBrush = Brushes.Gray,
                BorderThickness = new Thickness(1),
                Child = m_mainContainer,
            };
        }

        public PatternDesignerTilePresenter Presenter { get; }

        /// <summary>The split lines shown on the tile.</summary>
        public IReadOnlyList<TileDividersCtl> SplitLines => m_splitLines;

        /// <summary>Shows a split line across the tile at that offset (in the tile's own space).</summary>
        public TileDividersCtl AddSplitLine(double pos, bool isVertical)
        {
            var line = new TileDividersCtl(this, pos, isVertical);
            m_splitLines.Add(line);
            m_mainContainer.Children.Add(line);
            return line;
        }

        /// <summary>Takes every split line off the tile.</summary>
        public void RemoveSplitLines()
        {
            foreach (var line in m_splitLines)
            {
                m_mainContainer.Children.Remove(line);
            }
            m_splitLines.Clear();
        }
    }
}
