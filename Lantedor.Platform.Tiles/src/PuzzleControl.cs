using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;

namespace Lantedor.Synergis.Tiles
{
    /// <summary>
    /// A sliding puzzle over an image (the canvas's hidden PuzzleMoi command): the image is cut in
    /// size × size pieces, the last one left empty; a click on a piece beside the empty place moves
    /// it there.
    /// </summary>
    public class PuzzleControl : UserControl
    {
        private readonly UniformGrid m_grid = new UniformGrid();
        private readonly Random m_random = new Random();
        private Border[] m_cells = new Border[0];
        private int[] m_pieces = new int[0];
        private ImageSource m_image;
        private int m_size;

        public PuzzleControl()
        {
            Content = m_grid;
        }

        /// <summary>The number of pieces on a side.</summary>
        public int Size => m_size;

        /// <summary>Which piece is in each place, row by row; the empty place holds size × size − 1.</summary>
        public int[] Pieces => (int[])m_pieces.Clone();

        /// <summary>Whether every piece is back in its place.</summary>
        public bool IsSolved
        {
            get
            {
                for (int i = 0; i < m_pieces.Length; i++)
                {
                    if (m_pieces[i] != i) return false;
                }
                return true;
            }
        }

        /// <summary>Cuts the image in size × size pieces, each in its place.</summary>
        public void Initialize(ImageSource image, int size)
        {
            if (size < 2) throw new ArgumentOutOfRangeException(nameof(size));
            m_image = image;
            m_size = size;
            m_grid.Rows = size;
            m_grid.Columns = size;
            m_grid.Children.Clear();
            m_cells = new Border[size * size];
            m_pieces = new int[size * size];
            for (int i = 0; i < m_cells.Length; i++)
            {
                int place = i;
                m_pieces[i] = i;
                m_cells[i] = new Border { BorderBrush = Brushes.Black, BorderThickness = new Thickness(0.5) };
                m_cells[i].MouseLeftButtonUp += (s, e) => Move(place);
                m_grid.Children.Add(m_cells[i]);
            }
            Refresh();
        }

        /// <summary>Mixes the pieces by random legal moves, so the puzzle can always be solved.</summary>
        public void Shuffle()
        {
            for (int i = 0; i < m_size * m_size * 20; i++)
            {
                int empty = Array.IndexOf(m_pieces, m_pieces.Length - 1);
                int row = empty / m_size, column = empty % m_size;
                switch (m_random.Next(4))
                {
                    case 0: if (row > 0) Move(empty - m_size); break;
                    case 1: if (row < m_size - 1) Move(empty + m_size); break;
                    case 2: if (column > 0) Move(empty - 1); break;
                    default: if (column < m_size - 1) Move(empty + 1); break;
                }
            }
        }

        /// <summary>Moves the piece at that place into the empty place when they are side by side; false otherwise.</summary>
        public bool Move(int place)
        {
            if (place < 0 || place >= m_pieces.Length) return false;
            int empty = Array.IndexOf(m_pieces, m_pieces.Length - 1);
            bool sameRow = place / m_size == empty / m_size && Math.Abs(place - empty) == 1;
            bool sameColumn = Math.Abs(place - empty) == m_size;
            if (!sameRow && !sameColumn) return false;
            m_pieces[empty] = m_pieces[place];
            m_pieces[place] = m_pieces.Length - 1;
            Refresh();
            return true;
        }

        private void Refresh()
        {
            for (int i = 0; i < m_cells.Length; i++)
            {
                int piece = m_pieces[i];
                if (piece == m_pieces.Length - 1 || m_image == null)
                {
                    m_cells[i].Background = Brushes.Black;
                    continue;
                }
                double side = 1.0 / m_size;
                m_cells[i].Background = new ImageBrush(m_image)
                {
                    ViewboxUnits = BrushMappingMode.RelativeToBoundingBox,
                    Viewbox = new Rect((piece % m_size) * side, (piece / m_size) * side, side, side),
                    Stretch = Stretch.Fill,
                };
            }
        }
    }
}
