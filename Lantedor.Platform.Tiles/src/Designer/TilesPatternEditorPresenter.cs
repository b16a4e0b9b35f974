using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;

namespace Lantedor.Synergis.Tiles.Designer
{
    /// <summary>
    /// The pattern editor's state: the patterns listed, the pattern being edited as tiles (each a
    /// fraction of the grid, 0 to 1 on each axis), the grid lines between them keyed by their end
    /// points, and the undo and redo snapshots. It draws the tiles in <see cref="GridTiles"/> and
    /// the lines in <see cref="GridLines"/>, follows the mouse over them (the line under the
    /// mouse, the tile under the mouse with the split it would get) and splits a tile on a click.
    /// Shift splits across (a horizontal line) instead of down; Ctrl extends the split or the line
    /// selection through the whole grid.
    /// </summary>
    public class TilesPatternEditorPresenter : INotifyPropertyChanged
    {
        /// <summary>The tolerance (a fraction of the grid's height) under which two Y coordinates are one.</summary>
        public static readonly double VerticalEpsilon = 0.001;

        /// <summary>The tolerance (a fraction of the grid's width) under which two X coordinates are one.</summary>
        public static readonly double HorizontalEpsilon = 0.001;

        /// <summary>The largest number of rows or columns a pattern's grid is fitted to when saved.</summary>
        private const int MaxGridDivisions = 64;

        /// <summary>How near (in pixels) the mouse must be to a line to be over it.</summary>
        private const double LineHitDistance = 4.0;

        private Grid m_gridLines;
        private Grid m_gridTiles;
        private bool m_canRemovePattern;
        private bool m_isItemVisible;
        private TilePatternContainer m_selectedPattern;
        private readonly List<PatternDesignerTileCtl> m_tileControls = new List<PatternDesignerTileCtl>();

        public TilesPatternEditorPresenter()
        {
            Patterns = new ObservableCollection<TilePatternContainer>();
            Tiles = new List<PatternDesignerTilePresenter>();
            PointsToLinesDictionnary = new Dictionary<Tuple<GridPoint, GridPoint>, PatternDesignerGridLineCtl>();
            HighlightedGridLines = new List<PatternDesignerGridLineCtl>();
            UndoRedoManager = new TilePatternEditorUndoRedoManager();
            NumberOfRows = 1;
            NumberOfColumns = 1;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        #region Properties

        /// <summary>The patterns the editor lists (saved together).</summary>
        public ObservableCollection<TilePatternContainer> Patterns { get; }

        /// <summary>The tiles of the pattern being edited.</summary>
        public List<PatternDesignerTilePresenter> Tiles { get; private set; }

        /// <summary>The grid lines, each a segment between two junctions, keyed by its end points.</summary>
        public Dictionary<Tuple<GridPoint, GridPoint>, PatternDesignerGridLineCtl> PointsToLinesDictionnary { get; }

        /// <summary>The lines lit as the ones a click would delete.</summary>
        public List<PatternDesignerGridLineCtl> HighlightedGridLines { get; }

        public TilePatternEditorUndoRedoManager UndoRedoManager { get; }

        public int NumberOfRows { get; set; }

        public int NumberOfColumns { get; set; }

        /// <summary>The list of patterns of the dialog.</summary>
        public ListBox ExistingTilePatterns { get; set; }

        /// <summary>The grid the lines are drawn in (it lets the mouse through to the tiles).</summary>
        public Grid GridLines
        {
            get => m_gridLines;
            set
            {
                m_gridLines = value;
                if (m_gridLines != null)
                {
                    m_gridLines.IsHitTestVisible = false;
                }
            }
        }

        /// <summary>The grid the tiles are drawn in; it takes the mouse for the lines and tiles.</summary>
        public Grid GridTiles
        {
            get => m_gridTiles;
            set
            {
                if (m_gridTiles != null)
                {
                    m_gridTiles.MouseMove -= OnGridTilesMouseMove;
                    m_gridTiles.MouseLeftButtonDown -= OnGridTilesMouseLeftButtonDown;
                    m_gridTiles.SizeChanged -= OnGridTilesSizeChanged;
                }
                m_gridTiles = value;
                if (m_gridTiles != null)
                {
                    m_gridTiles.Background = Brushes.Transparent;
                    m_gridTiles.MouseMove += OnGridTilesMouseMove;
                    m_gridTiles.MouseLeftButtonDown += OnGridTilesMouseLeftButtonDown;
                    m_gridTiles.SizeChanged += OnGridTilesSizeChanged;
                }
            }
        }

        /// <summary>The pattern being edited.</summary>
        public TilePatternContainer SelectedPattern
        {
            get => m_selectedPattern;
            private set
            {
                m_selectedPattern = value;
                OnPropertyChanged(nameof(SelectedPattern));
            }
        }

        public bool CanRemovePattern
        {
            get => m_canRemovePattern;
            set
            {
                if (m_canRemovePattern == value) return;
                m_canRemovePattern = value;
                OnPropertyChanged(nameof(CanRemovePattern));
            }
        }

        public bool IsItemVisible
        {
            get => m_isItemVisible;
            set
            {
                if (m_isItemVisible == value) return;
                m_isItemVisible = value;
                OnPropertyChanged(nameof(IsItemVisible));
            }
        }

        /// <summary>Set while lines are being dragged over for deletion.</summary>
        public bool IsInLineDeleteMode { get; set; }

        /// <summary>Whether a split goes through the whole grid (Ctrl held).</summary>
        public bool IsInExtendedLineSplitMode => Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl);

        /// <summary>The line under the mouse, if any.</summary>
        public PatternDesignerGridLineCtl MouseOverGridLine { get; private set; }

        /// <summary>The tile under the mouse (none while it is over a line).</summary>
        public PatternDesignerTileCtl MouseOverTile { get; private set; }

        #endregion

        #region Patterns

        /// <summary>
        /// Lists the saved patterns (or the default ones) anew; nothing is being edited after it.
        /// </summary>
        public void LoadAllTilePatterns(bool isDefaultPatterns = false)
        {
            SelectedPattern = null;
            Patterns.Clear();
            foreach (TilePattern pattern in TilePattern.LoadPatterns(isDefaultPatterns).OfType<TilePattern>())
            {
                Patterns.Add(new TilePatternContainer(pattern));
            }
            ClearEditedPattern();
        }

        /// <summary>
        /// Adds a 2x2 pattern in the category of the pattern being edited, named after its grid
        /// (with a number when that name is taken), and selects it.
        /// </summary>
        public void AddNewTilePattern()
        {
            string category = SelectedPattern?.Pattern?.Category ?? string.Empty;
            TilePattern pattern = new TilePattern(UniqueName("2x2"), category);
            TilePatternContainer container = new TilePatternContainer(pattern);
            Patterns.Add(container);
            if (ExistingTilePatterns != null)
            {
                ExistingTilePatterns.SelectedItem = container;
            }
            else
            {
                LoadTilePattern(container);
            }
        }

        /// <summary>
        /// Edits that pattern: what was being edited is kept in its own pattern first. Undo and
        /// redo start empty.
        /// </summary>
        public void LoadTilePattern(TilePatternContainer container)
        {
            ApplyTilesToPattern();
            UndoRedoManager.UndoStack.Clear();
            UndoRedoManager.RedoStack.Clear();
            UndoRedoManager.EvaluateUndoRedoAvailability();

            SelectedPattern = container;
            if (container?.Pattern == null)
            {
                ClearEditedPattern();
                return;
            }
            Tiles = TilesFromPattern(container.Pattern);
            NumberOfRows = container.Pattern.Rows;
            NumberOfColumns = container.Pattern.Columns;
            GenerateTileElements();
        }

        /// <summary>Keeps the edited tiles in their pattern and saves every listed pattern.</summary>
        public void SaveTilePatterns()
        {
            ApplyTilesToPattern();
            TilePattern.SavePatterns(Patterns.Where(container => container.Pattern != null).Select(container => container.Pattern).ToList());
        }

        #endregion

        #region Undo and redo

        /// <summary>Pushes a copy of the tiles (and the grid size) on the undo stack; redo is cleared.</summary>
        public void SaveTilePatternToUndoStack(int rows, int columns)
        {
            UndoRedoManager.UndoStack.Push(new TilePatternStackInfo(Tiles.Select(tile => tile.Clone()).ToList(), rows, columns));
            UndoRedoManager.RedoStack.Clear();
            UndoRedoManager.EvaluateUndoRedoAvailability();
        }

        public void LoadPreviousUndoTilePattern()
        {
            Restore(UndoRedoManager.UndoStack, UndoRedoManager.RedoStack);
        }

        public void LoadPreviousRedoTilePattern()
        {
            Restore(UndoRedoManager.RedoStack, UndoRedoManager.UndoStack);
        }

        private void Restore(Stack<TilePatternStackInfo> from, Stack<TilePatternStackInfo> to)
        {
            if (from.Count == 0 || SelectedPattern == null)
                return;

            to.Push(new TilePatternStackInfo(Tiles.Select(tile => tile.Clone()).ToList(), NumberOfRows, NumberOfColumns));
            TilePatternStackInfo info = from.Pop();
            Tiles = info.PatternDesignerTilePresenters.Select(tile => tile.Clone()).ToList();
            NumberOfRows = info.RowCount;
            NumberOfColumns = info.ColumnCount;
            GenerateTileElements();
            UndoRedoManager.EvaluateUndoRedoAvailability();
        }

        #endregion

        #region Lines

        /// <summary>
        /// Draws the tiles and rebuilds the grid lines from them: every tile edge, cut at each tile
        /// corner lying on it, is one line.
        /// </summary>
        public void GenerateTileElements()
        {
            MouseOverGridLine = null;
            MouseOverTile = null;
            HighlightedGridLines.Clear();
            PointsToLinesDictionnary.Clear();
            m_tileControls.Clear();
            m_gridTiles?.Children.Clear();
            m_gridLines?.Children.Clear();

            foreach (PatternDesignerTilePresenter tile in Tiles)
            {
                PatternDesignerTileCtl tileCtl = new PatternDesignerTileCtl(tile);
                m_tileControls.Add(tileCtl);
                if (m_gridTiles != null)
                {
                    PlaceInGrid(tileCtl, tile.PosX, tile.PosY, tile.Width, tile.Height);
                    m_gridTiles.Children.Add(tileCtl);
                }
            }

            foreach (Tuple<GridPoint, GridPoint> segment in BuildSegments(Tiles))
            {
                PatternDesignerGridLineCtl line = new PatternDesignerGridLineCtl(segment.Item1, segment.Item2);
                line.CanBeRemoved = !line.IsExteriorLine;
                PointsToLinesDictionnary[line.LineExtremitiesAsTuple()] = line;
                if (m_gridLines != null)
                {
                    m_gridLines.Children.Add(line);
                    line.Initialize();
                    DrawLine(line);
                }
            }
        }

        /// <summary>The horizontal line ending at that point (the one on its left).</summary>
        public PatternDesignerGridLineCtl GetLeftLine(GridPoint point)
        {
            return PointsToLinesDictionnary.Values.FirstOrDefault(line => !line.IsVertical && line.RightOrBottomPoint.NearlyEquals(point));
        }

        /// <summary>The horizontal line starting at that point (the one on its right).</summary>
        public PatternDesignerGridLineCtl GetRightLine(GridPoint point)
        {
            return PointsToLinesDictionnary.Values.FirstOrDefault(line => !line.IsVertical && line.LeftOrTopPoint.NearlyEquals(point));
        }

        /// <summary>The vertical line ending at that point (the one above it).</summary>
        public PatternDesignerGridLineCtl GetTopLine(GridPoint point)
        {
            return PointsToLinesDictionnary.Values.FirstOrDefault(line => line.IsVertical && line.RightOrBottomPoint.NearlyEquals(point));
        }

        /// <summary>The vertical line starting at that point (the one below it).</summary>
        public PatternDesignerGridLineCtl GetBottomLine(GridPoint point)
        {
            return PointsToLinesDictionnary.Values.FirstOrDefault(line => line.IsVertical && line.LeftOrTopPoint.NearlyEquals(point));
        }

        /// <summary>
        /// Whether the two points lie on one vertical or horizontal axis and the lines on that
        /// axis cover the whole way between them.
        /// </summary>
        public bool AxisExistsBetween(GridPoint first, GridPoint second)
        {
            bool isVertical;
            if (first.FormsVerticalAxisWith(second))
                isVertical = true;
            else if (first.FormsHorizontalAxisWith(second))
                isVertical = false;
            else
                return false;

            double start = Math.Min(isVertical ? first.Y : first.X, isVertical ? second.Y : second.X);
            double end = Math.Max(isVertical ? first.Y : first.X, isVertical ? second.Y : second.X);
            if (GridPoint.EqualsWithPrecision(start, end, isVertical))
                return false;

            List<Tuple<double, double>> spans = PointsToLinesDictionnary.Values
                .Where(line => line.IsVertical == isVertical && (isVertical ? line.LeftOrTopPoint.FormsVerticalAxisWith(first) : line.LeftOrTopPoint.FormsHorizontalAxisWith(first)))
                .Select(line => isVertical ? Tuple.Create(line.LeftOrTopPoint.Y, line.RightOrBottomPoint.Y) : Tuple.Create(line.LeftOrTopPoint.X, line.RightOrBottomPoint.X))
                .OrderBy(span => span.Item1)
                .ToList();

            double reached = start;
            foreach (Tuple<double, double> span in spans)
            {
                if (GridPoint.IsLargerThanWithPrecision(span.Item1, reached, isVertical))
                    break;
                if (span.Item2 > reached)
                    reached = span.Item2;
                if (GridPoint.IsLargerOrEqualWithPrecision(reached, end, isVertical))
                    return true;
            }
            return false;
        }

        /// <summary>The mouse's place over the tiles, as fractions of the grid.</summary>
        public Point GetMousePosRelativeToGrid(MouseEventArgs e)
        {
            if (m_gridTiles == null || m_gridTiles.ActualWidth <= 0 || m_gridTiles.ActualHeight <= 0)
                return new Point();
            Point position = e.GetPosition(m_gridTiles);
            return new Point(position.X / m_gridTiles.ActualWidth, position.Y / m_gridTiles.ActualHeight);
        }

        #endregion

        #region Mouse

        private void OnGridTilesSizeChanged(object sender, SizeChangedEventArgs e)
        {
            for (int i = 0; i < m_tileControls.Count; i++)
            {
                PatternDesignerTilePresenter tile = m_tileControls[i].Presenter;
                m_tileControls[i].RemoveSplitLines();
                PlaceInGrid(m_tileControls[i], tile.PosX, tile.PosY, tile.Width, tile.Height);
            }
            foreach (PatternDesignerGridLineCtl line in PointsToLinesDictionnary.Values)
            {
                DrawLine(line);
            }
        }

        private void OnGridTilesMouseMove(object sender, MouseEventArgs e)
        {
            if (IsInLineDeleteMode || SelectedPattern == null)
                return;

            Point position = GetMousePosRelativeToGrid(e);
            PatternDesignerGridLineCtl line = FindLineAt(position);
            if (line != MouseOverGridLine)
            {
                MouseOverGridLine = line;
                HighlightSelection(line);
            }

            foreach (PatternDesignerTileCtl tileCtl in m_tileControls)
            {
                tileCtl.RemoveSplitLines();
            }
            MouseOverTile = line == null ? m_tileControls.FirstOrDefault(tileCtl => Contains(tileCtl.Presenter, position)) : null;
            if (MouseOverTile == null)
                return;

            bool isVertical = !IsShiftDown();
            double splitAt = SnapSplit(MouseOverTile.Presenter, position, isVertical);
            if (double.IsNaN(splitAt))
                return;
            foreach (PatternDesignerTileCtl tileCtl in TilesToSplit(MouseOverTile, splitAt, isVertical))
            {
                PatternDesignerTilePresenter tile = tileCtl.Presenter;
                TileDividersCtl divider = tileCtl.AddSplitLine(splitAt - (isVertical ? tile.PosX : tile.PosY), isVertical);
                double width = tile.Width * m_gridTiles.ActualWidth;
                double height = tile.Height * m_gridTiles.ActualHeight;
                double offset = divider.Pos * (isVertical ? m_gridTiles.ActualWidth : m_gridTiles.ActualHeight);
                divider.Content = new Line
                {
                    X1 = isVertical ? offset : 0,
                    X2 = isVertical ? offset : width,
                    Y1 = isVertical ? 0 : offset,
                    Y2 = isVertical ? height : offset,
                    Stroke = Brushes.DodgerBlue,
                    StrokeThickness = 1,
                    StrokeDashArray = new DoubleCollection { 2, 2 },
                };
            }
        }

        private void OnGridTilesMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (IsInLineDeleteMode || MouseOverGridLine != null || MouseOverTile == null || SelectedPattern == null)
                return;

            Point position = GetMousePosRelativeToGrid(e);
            bool isVertical = !IsShiftDown();
            double splitAt = SnapSplit(MouseOverTile.Presenter, position, isVertical);
            if (double.IsNaN(splitAt))
                return;

            List<PatternDesignerTilePresenter> toSplit = TilesToSplit(MouseOverTile, splitAt, isVertical).Select(tileCtl => tileCtl.Presenter).ToList();
            SaveTilePatternToUndoStack(NumberOfRows, NumberOfColumns);
            foreach (PatternDesignerTilePresenter tile in toSplit)
            {
                int index = Tiles.IndexOf(tile);
                Tiles.RemoveAt(index);
                if (isVertical)
                {
                    Tiles.Insert(index, new PatternDesignerTilePresenter(splitAt, tile.PosY, tile.PosX + tile.Width - splitAt, tile.Height));
                    Tiles.Insert(index, new PatternDesignerTilePresenter(tile.PosX, tile.PosY, splitAt - tile.PosX, tile.Height));
                }
                else
                {
                    Tiles.Insert(index, new PatternDesignerTilePresenter(tile.PosX, splitAt, tile.Width, tile.PosY + tile.Height - splitAt));
                    Tiles.Insert(index, new PatternDesignerTilePresenter(tile.PosX, tile.PosY, tile.Width, splitAt - tile.PosY));
                }
            }
            NumberOfColumns = FitDivisions(Tiles.SelectMany(tile => new[] { tile.PosX, tile.PosX + tile.Width }), NumberOfColumns);
            NumberOfRows = FitDivisions(Tiles.SelectMany(tile => new[] { tile.PosY, tile.PosY + tile.Height }), NumberOfRows);
            GenerateTileElements();
            e.Handled = true;
        }

        /// <summary>
        /// Lights the lines a click would delete: the line under the mouse, or with Ctrl the
        /// whole run of removable lines on its axis that it belongs to.
        /// </summary>
        private void HighlightSelection(PatternDesignerGridLineCtl line)
        {
            foreach (PatternDesignerGridLineCtl highlighted in HighlightedGridLines)
            {
                highlighted.IsHighlightedForSelection = false;
            }
            HighlightedGridLines.Clear();
            if (line == null || !line.CanBeRemoved)
                return;

            HighlightedGridLines.Add(line);
            if (IsInExtendedLineSplitMode)
            {
                List<PatternDesignerGridLineCtl> axis = PointsToLinesDictionnary.Values.Where(other => other.CanBeRemoved && other.IsOnSameAxisAs(line)).ToList();
                bool added = true;
                while (added)
                {
                    added = false;
                    foreach (PatternDesignerGridLineCtl other in axis)
                    {
                        if (HighlightedGridLines.Contains(other))
                            continue;
                        if (HighlightedGridLines.Any(lit => lit.LeftOrTopPoint.NearlyEquals(other.RightOrBottomPoint) || lit.RightOrBottomPoint.NearlyEquals(other.LeftOrTopPoint)))
                        {
                            HighlightedGridLines.Add(other);
                            added = true;
                        }
                    }
                }
            }
            foreach (PatternDesignerGridLineCtl highlighted in HighlightedGridLines)
            {
                highlighted.IsHighlightedForSelection = true;
            }
        }

        private PatternDesignerGridLineCtl FindLineAt(Point position)
        {
            if (m_gridTiles == null || m_gridTiles.ActualWidth <= 0 || m_gridTiles.ActualHeight <= 0)
                return null;
            double toleranceX = LineHitDistance / m_gridTiles.ActualWidth;
            double toleranceY = LineHitDistance / m_gridTiles.ActualHeight;
            foreach (PatternDesignerGridLineCtl line in PointsToLinesDictionnary.Values)
            {
                if (line.IsVertical)
                {
                    if (Math.Abs(position.X - line.LeftOrTopPoint.X) <= toleranceX && position.Y > line.LeftOrTopPoint.Y && position.Y < line.RightOrBottomPoint.Y)
                        return line;
                }
                else if (Math.Abs(position.Y - line.LeftOrTopPoint.Y) <= toleranceY && position.X > line.LeftOrTopPoint.X && position.X < line.RightOrBottomPoint.X)
                {
                    return line;
                }
            }
            return null;
        }

        /// <summary>
        /// Where a split of the tile near that place falls: on the nearest inner boundary of the
        /// grid's cells when the tile spans several cells, else in the middle of the tile. NaN when
        /// the tile is too small to split.
        /// </summary>
        private double SnapSplit(PatternDesignerTilePresenter tile, Point position, bool isVertical)
        {
            double start = isVertical ? tile.PosX : tile.PosY;
            double size = isVertical ? tile.Width : tile.Height;
            int divisions = isVertical ? NumberOfColumns : NumberOfRows;
            double epsilon = isVertical ? HorizontalEpsilon : VerticalEpsilon;
            double cellSize = 1.0 / divisions;
            int cells = (int)Math.Round(size / cellSize);
            double step = cells >= 2 && Math.Abs(cells * cellSize - size) < epsilon ? cellSize : size / 2.0;
            if (step < epsilon * 2)
                return double.NaN;
            int steps = (int)Math.Round(size / step);
            int index = (int)Math.Round(((isVertical ? position.X : position.Y) - start) / step);
            index = Math.Max(1, Math.Min(steps - 1, index));
            return start + index * step;
        }

        /// <summary>The tile, or with Ctrl every tile the split line crosses.</summary>
        private IEnumerable<PatternDesignerTileCtl> TilesToSplit(PatternDesignerTileCtl tileCtl, double splitAt, bool isVertical)
        {
            if (!IsInExtendedLineSplitMode)
                return new[] { tileCtl };
            return m_tileControls.Where(other => isVertical
                ? GridPoint.IsLargerThanWithPrecision(splitAt, other.Presenter.PosX, false) && GridPoint.IsSmallerThanWithPrecision(splitAt, other.Presenter.PosX + other.Presenter.Width, false)
                : GridPoint.IsLargerThanWithPrecision(splitAt, other.Presenter.PosY, true) && GridPoint.IsSmallerThanWithPrecision(splitAt, other.Presenter.PosY + other.Presenter.Height, true)).ToList();
        }

        private static bool Contains(PatternDesignerTilePresenter tile, Point position)
        {
            return position.X >= tile.PosX && position.X < tile.PosX + tile.Width && position.Y >= tile.PosY && position.Y < tile.PosY + tile.Height;
        }

        private static bool IsShiftDown()
        {
            return Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift);
        }

        #endregion

        #region Pattern and tiles

        /// <summary>
        /// The pattern's tiles as fractions of its grid: each tile in turn takes the first free
        /// cell (rows top to bottom, each row left to right), as the tile layout places them.
        /// </summary>
        public static List<PatternDesignerTilePresenter> TilesFromPattern(TilePattern pattern)
        {
            int rows = pattern.Rows;
            int columns = pattern.Columns;
            bool[,] used = new bool[rows, columns];
            List<PatternDesignerTilePresenter> tiles = new List<PatternDesignerTilePresenter>();
            for (int i = 0; i < pattern.Count && i < pattern.RowSpans.Count; i++)
            {
                int x = -1, y = -1;
                for (int row = 0; row < rows && y < 0; row++)
                {
                    for (int column = 0; column < columns; column++)
                    {
                        if (!used[row, column])
                        {
                            x = column;
                            y = row;
                            break;
                        }
                    }
                }
                if (y < 0)
                    break;

                int columnSpan = Math.Max(1, Math.Min(pattern.ColumnSpans[i], columns - x));
                int rowSpan = Math.Max(1, Math.Min(pattern.RowSpans[i], rows - y));
                for (int row = y; row < y + rowSpan; row++)
                {
                    for (int column = x; column < x + columnSpan; column++)
                    {
                        used[row, column] = true;
                    }
                }
                tiles.Add(new PatternDesignerTilePresenter((double)x / columns, (double)y / rows, (double)columnSpan / columns, (double)rowSpan / rows));
            }
            return tiles;
        }

        /// <summary>
        /// Writes the tiles into the pattern: the grid is the fewest rows and columns all tile
        /// edges fall on, and the tiles are taken top to bottom, left to right (the order in which
        /// the layout places them back). Returns false (the pattern left as it was) when the
        /// edges fit no grid of up to <see cref="MaxGridDivisions"/> cells a side.
        /// </summary>
        public static bool ApplyTilesToPattern(IList<PatternDesignerTilePresenter> tiles, TilePattern pattern)
        {
            if (tiles.Count == 0)
                return false;
            int columns = FitDivisions(tiles.SelectMany(tile => new[] { tile.PosX, tile.PosX + tile.Width }), 0);
            int rows = FitDivisions(tiles.SelectMany(tile => new[] { tile.PosY, tile.PosY + tile.Height }), 0);
            if (columns == 0 || rows == 0)
                return false;

            List<PatternDesignerTilePresenter> ordered = tiles.OrderBy(tile => (int)Math.Round(tile.PosY * rows)).ThenBy(tile => (int)Math.Round(tile.PosX * columns)).ToList();
            pattern.Columns = columns;
            pattern.Rows = rows;
            pattern.ColumnSpans = ordered.Select(tile => (int)Math.Round(tile.Width * columns)).ToList();
            pattern.RowSpans = ordered.Select(tile => (int)Math.Round(tile.Height * rows)).ToList();
            return true;
        }

        /// <summary>
        /// The segments between junctions that the tiles' edges make: each edge is cut at every
        /// tile corner lying inside it; an edge two tiles share gives its segments once.
        /// </summary>
        public static List<Tuple<GridPoint, GridPoint>> BuildSegments(IEnumerable<PatternDesignerTilePresenter> tiles)
        {
            List<PatternDesignerTilePresenter> tileList = tiles.ToList();
            List<GridPoint> corners = new List<GridPoint>();
            List<Tuple<GridPoint, GridPoint>> edges = new List<Tuple<GridPoint, GridPoint>>();
            foreach (PatternDesignerTilePresenter tile in tileList)
            {
                GridPoint topLeft = new GridPoint(tile.PosX, tile.PosY);
                GridPoint topRight = new GridPoint(tile.PosX + tile.Width, tile.PosY);
                GridPoint bottomLeft = new GridPoint(tile.PosX, tile.PosY + tile.Height);
                GridPoint bottomRight = new GridPoint(tile.PosX + tile.Width, tile.PosY + tile.Height);
                corners.AddRange(new[] { topLeft, topRight, bottomLeft, bottomRight });
                edges.Add(Tuple.Create(topLeft, topRight));
                edges.Add(Tuple.Create(bottomLeft, bottomRight));
                edges.Add(Tuple.Create(topLeft, bottomLeft));
                edges.Add(Tuple.Create(topRight, bottomRight));
            }

            List<Tuple<GridPoint, GridPoint>> segments = new List<Tuple<GridPoint, GridPoint>>();
            foreach (Tuple<GridPoint, GridPoint> edge in edges)
            {
                bool isVertical = edge.Item1.FormsVerticalAxisWith(edge.Item2);
                List<GridPoint> cuts = corners
                    .Where(corner => isVertical
                        ? corner.FormsVerticalAxisWith(edge.Item1) && GridPoint.IsLargerThanWithPrecision(corner.Y, edge.Item1.Y, true) && GridPoint.IsSmallerThanWithPrecision(corner.Y, edge.Item2.Y, true)
                        : corner.FormsHorizontalAxisWith(edge.Item1) && GridPoint.IsLargerThanWithPrecision(corner.X, edge.Item1.X, false) && GridPoint.IsSmallerThanWithPrecision(corner.X, edge.Item2.X, false))
                    .OrderBy(corner => isVertical ? corner.Y : corner.X)
                    .ToList();
                cuts.Insert(0, edge.Item1);
                cuts.Add(edge.Item2);
                for (int i = 0; i + 1 < cuts.Count; i++)
                {
                    GridPoint start = cuts[i];
                    GridPoint end = cuts[i + 1];
                    if (start.NearlyEquals(end))
                        continue;
                    if (segments.Any(segment => segment.Item1.NearlyEquals(start) && segment.Item2.NearlyEquals(end)))
                        continue;
                    segments.Add(Tuple.Create(new GridPoint(start.X, start.Y), new GridPoint(end.X, end.Y)));
                }
            }
            return segments;
        }

        /// <summary>
        /// The fewest equal divisions of 0..1 every value falls on (at least <paramref name="atLeast"/>
        /// when that fits too); 0 (or <paramref name="atLeast"/> when it is above 0) when none up to
        /// <see cref="MaxGridDivisions"/> does.
        /// </summary>
        private static int FitDivisions(IEnumerable<double> values, int atLeast)
        {
            List<double> list = values.ToList();
            for (int divisions = 1; divisions <= MaxGridDivisions; divisions++)
            {
                if (list.All(value => Math.Abs(value * divisions - Math.Round(value * divisions)) < 0.01))
                {
                    return divisions;
                }
            }
            return atLeast;
        }

        #endregion

        #region Private methods

        private void ApplyTilesToPattern()
        {
            if (SelectedPattern?.Pattern != null)
            {
                ApplyTilesToPattern(Tiles, SelectedPattern.Pattern);
            }
        }

        private void ClearEditedPattern()
        {
            Tiles = new List<PatternDesignerTilePresenter>();
            NumberOfRows = 1;
            NumberOfColumns = 1;
            GenerateTileElements();
        }

        private string UniqueName(string baseName)
        {
            string name = baseName;
            for (int i = 2; Patterns.Any(container => container.Name == name); i++)
            {
                name = string.Format("{0} ({1})", baseName, i);
            }
            return name;
        }

        private void PlaceInGrid(FrameworkElement element, double x, double y, double width, double height)
        {
            element.HorizontalAlignment = HorizontalAlignment.Left;
            element.VerticalAlignment = VerticalAlignment.Top;
            double gridWidth = m_gridTiles?.ActualWidth ?? 0;
            double gridHeight = m_gridTiles?.ActualHeight ?? 0;
            element.Margin = new Thickness(x * gridWidth, y * gridHeight, 0, 0);
            element.Width = width * gridWidth;
            element.Height = height * gridHeight;
        }

        /// <summary>Draws the line (and its wider hit box) at its place in the grid's pixels.</summary>
        private void DrawLine(PatternDesignerGridLineCtl line)
        {
            double gridWidth = m_gridTiles?.ActualWidth ?? 0;
            double gridHeight = m_gridTiles?.ActualHeight ?? 0;
            foreach (Line shape in new[] { line.m_line, line.m_hitBoxLine })
            {
                shape.X1 = line.LeftOrTopPoint.X * gridWidth;
                shape.Y1 = line.LeftOrTopPoint.Y * gridHeight;
                shape.X2 = line.RightOrBottomPoint.X * gridWidth;
                shape.Y2 = line.RightOrBottomPoint.Y * gridHeight;
            }
            line.m_line.Stroke = line.IsExteriorLine ? Brushes.Gray : Brushes.Black;
            line.m_line.StrokeThickness = 2;
            line.m_hitBoxLine.Stroke = Brushes.Transparent;
            line.m_hitBoxLine.StrokeThickness = LineHitDistance * 2;
        }

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
