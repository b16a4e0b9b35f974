/*
 * Code-behind for a modal tile-pattern editor. It hands the XAML grid and list controls to a
 * TilesPatternEditorPresenter, and forwards list selection, Ctrl+Z/Ctrl+Y, save, cancel, delete
 * and favorite actions to it. It also merges tiles by deleting grid lines. Pressing on a
 * highlighted line either deletes an existing multi-line highlight at once, or starts a drag that
 * records an origin line and its sorted same-axis candidates. Mouse moves extend the highlight,
 * and releasing the button goes through EndLineDeletion, which groups the highlighted lines by
 * coordinate, and then DeleteSelectedLines. DeleteSelectedLines replaces the tiles between the
 * enclosing perpendicular axes with one tile and records a single undo snapshot.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using Lantedor.Sentinel.Resources;
using Lantedor.Windows.Controls;
using Lantedor.Platform.Windows.Controls;
using Lantedor.Windows.Data;
using System.ComponentModel;

namespace Lantedor.Synergis.Tiles.Designer
{
	/// <summary>
	/// Interaction logic for TilesPatternEditorDlg.xaml.
	/// </summary>
	public partial class TilesPatternEditorDlg : WorkspaceWindow
	{
		/// <summary>
		/// Gets or sets the presenter.
		/// </summary>
		public TilesPatternEditorPresenter Presenter { get { return (TilesPatternEditorPresenter)GetValue(PresenterProperty); } set { SetValue(PresenterProperty, value); } }
		/// <summary>
		/// Registered without metadata, so Presenter is null until the constructor assigns it.
		/// </summary>
		public static readonly DependencyProperty PresenterProperty = DependencyProperty.Register("Presenter", typeof(TilesPatternEditorPresenter), typeof(TilesPatternEditorDlg));

		/// <summary>
		/// Set only after InitializeComponent and SelectedPatterns are ready. OnLoadTilePattern
		/// checks it so that selection changes raised while the XAML loads do not touch the pattern
		/// list.
		/// </summary>
		private bool m_isInitialized;
		/// <summary>
		/// Holds the lines on the same axis as m_lineDeleteOrigin, sorted along that axis. The
		/// index range between the origin and the line under the mouse decides which lines get
		/// highlighted while dragging.
		/// </summary>
		private readonly List<PatternDesignerGridLineCtl> m_elligibleSelectionCandidates = new List<PatternDesignerGridLineCtl>();
		/// <summary>
		/// Groups lines marked for deletion by their X coordinate if vertical or their Y coordinate
		/// if horizontal, with no duplicates in a list. It is cleared on Escape, on a mouse move
		/// with the left button released, and after a successful merge.
		/// </summary>
		private readonly Dictionary<double, List<PatternDesignerGridLineCtl>> m_selectedLinesByPosition = new Dictionary<double, List<PatternDesignerGridLineCtl>>();
		/// <summary>
		/// Holds the line where a single-line drag started. RefreshSelectedGridLines does nothing
		/// while it is null or delete mode is off.
		/// </summary>
		private PatternDesignerGridLineCtl m_lineDeleteOrigin;

		public List<TilePatternContainer> SelectedPatterns { get; set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="TilesPatternEditorDlg"/> class.
		/// </summary>
		public TilesPatternEditorDlg()
		{
			// Assigned before InitializeComponent so that the Presenter already exists when the
			// XAML is loaded.
			Presenter = new TilesPatternEditorPresenter();
			InitializeComponent();
			SelectedPatterns = new List<TilePatternContainer>();
			// Set before the selection reset below, so any SelectionChanged raised from here on
			// rebuilds SelectedPatterns normally.
			m_isInitialized = true;
			// Grouping is added to the default view, which ReloadPatternList refreshes, so
			// category and favorite edits regroup the list.
			CollectionViewSource.GetDefaultView(m_listBoxExistingTilePatterns.ItemsSource).GroupDescriptions.Add(new PropertyGroupDescription("Category"));
			m_listBoxExistingTilePatterns.SelectedItem = null;
			// The presenter gets its control references before LoadAllTilePatterns, which runs
			// last.
			Presenter.GridLines = m_gridLines;
			Presenter.GridTiles = m_gridTiles;
			Presenter.ExistingTilePatterns = m_listBoxExistingTilePatterns;
			Presenter.LoadAllTilePatterns();
		}

		/// <summary>
		/// Called when [add new tile pattern].
		/// </summary>
		private void OnAddNewTilePattern(object sender, RoutedEventArgs e)
		{
			Presenter.AddNewTilePattern();
		}

		/// <summary>
		/// Called when [cancel].
		/// </summary>
		private void OnCancel(object sender, RoutedEventArgs e)
		{
			DialogResult = false;
		}

		/// <summary>
		/// Called when [delete tile pattern].
		/// </summary>
		private void OnDeleteTilePattern(object sender, RoutedEventArgs e)
		{
			// Loops over a copy, because OnLoadTilePattern clears and refills SelectedPatterns if
			// a removal changes the list box selection.
			foreach (var selectedPattern in SelectedPatterns.ToList())
			{
				Presenter.Patterns.Remove(selectedPattern);
			}
			SelectedPatterns.Clear();
			// After removal the tile grid is emptied, the grouped view is refreshed and the item
			// buttons follow the new selection count.
			ClearTilesGrid();
			ReloadPatternList();
			ActivateItemsVisibility();
		}

		/// <summary>
		/// Called when [end line delete].
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="MouseButtonEventArgs"/> that contains the event data.</param>
		private void OnEndLineDelete(object sender, MouseButtonEventArgs e)
		{
			// A mouse-up outside a drag does nothing. The multi-line path of OnStartLineDelete
			// deletes on mouse-down and never enters this mode.
			if (!Presenter.IsInLineDeleteMode)
				return;

			Presenter.IsInLineDeleteMode = false;
			EndLineDeletion();
		}

		/// <summary>
		/// Called when [key down].
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="KeyEventArgs"/> that contains the event data.</param>
		private void OnKeyDown(object sender, KeyEventArgs e)
		{
			// Only the left Ctrl key is tested, so Right Ctrl+Z and Right Ctrl+Y are ignored here.
			if (e.Key == Key.Z && Keyboard.IsKeyDown(Key.LeftCtrl))
			{
				Presenter.LoadPreviousUndoTilePattern();
			}
			else if (e.Key == Key.Y && Keyboard.IsKeyDown(Key.LeftCtrl))
			{
				Presenter.LoadPreviousRedoTilePattern();
			}
			else if (e.Key == Key.Escape && Presenter.IsInLineDeleteMode)
			{
				// Escape cancels a drag: it clears the mode, all deletion highlights and the
				// grouped selection. m_lineDeleteOrigin is left as it is, but it is ignored while
				// the mode is off.
				Presenter.IsInLineDeleteMode = false;
				foreach (PatternDesignerGridLineCtl line in Presenter.PointsToLinesDictionnary.Values)
				{
					line.IsHighlightedForDeletion = false;
				}
				m_selectedLinesByPosition.Clear();
			}
		}

		/// <summary>
		/// Item details and the remove button are enabled only while at least one pattern is
		/// selected in the list.
		/// </summary>
		private void ActivateItemsVisibility()
		{
			if (m_listBoxExistingTilePatterns.SelectedItems.Count >= 1)
			{
				Presenter.IsItemVisible = true;
				Presenter.CanRemovePattern = true;
			}
			else
			{
				Presenter.IsItemVisible = false;
				Presenter.CanRemovePattern = false;
			}
		}

		/// <summary>
		/// Called when [mouse move].
		/// </summary>
		private void OnMouseMove(object sender, MouseEventArgs e)
		{
			// Runs on every mouse move over the dialog, so both helpers must be cheap and must
			// return early when idle.
			RefreshSelectedSplitTiles(e);
			RefreshSelectedGridLines(e);
		}

		/// <summary>
		/// Called when [revert default].
		/// </summary>
		private void OnRevertDefault(object sender, RoutedEventArgs e)
		{
			// Asks for confirmation with localized texts and acts only when the user presses OK.
			// It then reloads through LoadAllTilePatterns(true), unlike the constructor's
			// parameterless call, and refreshes the grouped view.
			if (EmoMessageBox.Show(TLanguage.GetString(10549), string.Empty, TLanguage.GetString(10548), TLanguage.GetString(18), EmoMessageBoxImage.Warning, EmoMessageBoxInput.OkCancel).Input == EmoMessageBoxInput.Ok)
			{
				Presenter.LoadAllTilePatterns(true);
				ReloadPatternList();
			}
		}

		/// <summary>
		/// Called when [save tile pattern].
		/// </summary>
		private void OnSaveTilePattern(object sender, RoutedEventArgs e)
		{
			Presenter.SaveTilePatterns();
		}

		/// <summary>
		/// Called when [save and close tile pattern].
		/// </summary>
		private void OnSaveAndCloseTilePattern(object sender, RoutedEventArgs e)
		{
			// Saves first, then sets DialogResult, which closes the dialog when it was shown
			// modally. OnCancel closes it with false and does not save.
			Presenter.SaveTilePatterns();
			DialogResult = true;
		}

		/// <summary>
		/// Called when [load tile pattern].
		/// </summary>
		private void OnLoadTilePattern(object sender, SelectionChangedEventArgs e)
		{
			// Runs before the guard, so button states are updated even for selection changes
			// raised during construction.
			ActivateItemsVisibility();
			if (m_isInitialized)
			{
				SelectedPatterns.Clear();

				// Each selected item is both recorded and passed to LoadTilePattern in list order.
				foreach (var pattern in m_listBoxExistingTilePatterns.SelectedItems)
				{
					SelectedPatterns.Add(pattern as TilePatternContainer);
					Presenter.LoadTilePattern(pattern as TilePatternContainer);
				}
			}
		}

		/// <summary>
		/// Called when [start line delete].
		/// </summary>
		private void OnStartLineDelete(object sender, MouseButtonEventArgs e)
		{
			// A press only counts on a line the presenter currently shows as highlighted for
			// selection.
			if (Presenter.MouseOverGridLine == null || !Presenter.MouseOverGridLine.IsHighlightedForSelection)
				return;

			// Multiple lines already selected.
			if (Presenter.HighlightedGridLines.Count > 1)
			{
				// With several lines already highlighted, only those with the same orientation as
				// the line under the mouse are marked. Deletion then runs at once, without
				// entering delete mode.
				foreach (PatternDesignerGridLineCtl line in Presenter.PointsToLinesDictionnary.Values)
				{
					line.IsHighlightedForDeletion = Presenter.HighlightedGridLines.Contains(line) && line.IsVertical == Presenter.MouseOverGridLine.IsVertical;
				}
				EndLineDeletion();
			}
			// Single line.
			else
			{
				Presenter.MouseOverGridLine.IsHighlightedForDeletion = true;

				// The origin and its candidates are recorded for RefreshSelectedGridLines, which
				// needs them while the mouse moves.
				m_lineDeleteOrigin = Presenter.MouseOverGridLine;
				m_elligibleSelectionCandidates.Clear();
				foreach (PatternDesignerGridLineCtl line in Presenter.PointsToLinesDictionnary.Values)
				{
					if (!line.IsOnSameAxisAs(m_lineDeleteOrigin))
						continue;

					m_elligibleSelectionCandidates.Add(line);
				}

				if (Presenter.MouseOverGridLine.IsVertical)
				{
					// Vertical candidates are sorted by top Y and horizontal ones by left X, so
					// list indexes follow position along the axis.
					m_elligibleSelectionCandidates.Sort((firstLine, secondLine) => firstLine.LeftOrTopPoint.Y.CompareTo(secondLine.LeftOrTopPoint.Y));
				}
				else
				{
					m_elligibleSelectionCandidates.Sort((firstLine, secondLine) => firstLine.LeftOrTopPoint.X.CompareTo(secondLine.LeftOrTopPoint.X));
				}

				// Turns on drag highlighting in OnMouseMove and deletion in OnEndLineDelete.
				Presenter.IsInLineDeleteMode = true;
			}
		}

		/// <summary>
		/// Called when [undo button click].
		/// </summary>
		private void OnUndoButtonClick(object sender, RoutedEventArgs e)
		{
			Presenter.LoadPreviousUndoTilePattern();
		}

		/// <summary>
		/// Called when [redo button click].
		/// </summary>
		private void OnRedoButtonClick(object sender, RoutedEventArgs e)
		{
			Presenter.LoadPreviousRedoTilePattern();
		}

		/// <summary>
		/// Called when [category text box text changed].
		/// </summary>
		private void OnCategoryTextBoxTextChanged(object sender, TextChangedEventArgs e)
		{
			// Get new input category.
			Presenter.SelectedPattern.Pattern.Category = m_categorySelector.Text;

			// Reload the pattern list based on the new category.
			ReloadPatternList();

			// Select the selected pattern.
			ItemsControlExtensions.ScrollToCenterOfView(m_listBoxExistingTilePatterns, Presenter.SelectedPattern);
		}

		/// <summary>
		/// Called when [star button click].
		/// </summary>
		private void OnStarButtonClick(object sender, RoutedEventArgs e)
		{
			// Toggles the favorite flag and sets availability to the same value, then refreshes
			// the view so grouping and filters see the change.
			if (Presenter.SelectedPattern.IsFavorite)
			{
				Presenter.SelectedPattern.IsFavorite = false;
				Presenter.SelectedPattern.IsAvailable = false;
			}
			else
			{
				Presenter.SelectedPattern.IsFavorite = true;
				Presenter.SelectedPattern.IsAvailable = true;
			}

			ReloadPatternList();
		}

		#region Private Methods

		/// <summary>
		/// Reloads the pattern list.
		/// </summary>
		private void ReloadPatternList()
		{
			CollectionViewSource.GetDefaultView(m_listBoxExistingTilePatterns.ItemsSource).Refresh();
		}

		/// <summary>
		/// Builds runs of collinear segments in consecutiveLines. A run may only start on a line
		/// whose first end point has perpendicular lines on both sides, and it is closed (true)
		/// once a line's far end also has them. Example with stacked vertical segments A and B: A
		/// has a crossing at its top but none at its bottom, so it is added and false is returned.
		/// B skips the start check because the run is not empty, is added, and ends on a crossing,
		/// so the result is true with the run [A, B].
		/// </summary>
		private bool CheckIfLineExtremitiesAreValid(PatternDesignerGridLineCtl currentLine, ref List<PatternDesignerGridLineCtl> consecutiveLines)
		{
			// If vertical, check if there is a perpendicular line adjascent on the left and right.
			if (currentLine.IsVertical)
			{
				PatternDesignerGridLineCtl first = Presenter.GetLeftLine(currentLine.LeftOrTopPoint);
				PatternDesignerGridLineCtl second = Presenter.GetRightLine(currentLine.LeftOrTopPoint);
				PatternDesignerGridLineCtl third = Presenter.GetLeftLine(currentLine.RightOrBottomPoint);
				PatternDesignerGridLineCtl fourth = Presenter.GetRightLine(currentLine.RightOrBottomPoint);

				if ((first == null || second == null) && consecutiveLines.Count == 0)
				{
					return false;
				}

				consecutiveLines.Add(currentLine);

				if (third == null || fourth == null)
				{
					return false;
				}
			}
			// Else it is horizontal, check the same thing on the top and bottom.
			else
			{
				PatternDesignerGridLineCtl first = Presenter.GetTopLine(currentLine.LeftOrTopPoint);
				PatternDesignerGridLineCtl second = Presenter.GetBottomLine(currentLine.LeftOrTopPoint);
				PatternDesignerGridLineCtl third = Presenter.GetTopLine(currentLine.RightOrBottomPoint);
				PatternDesignerGridLineCtl fourth = Presenter.GetBottomLine(currentLine.RightOrBottomPoint);

				if ((first == null || second == null) && consecutiveLines.Count == 0)
				{
					return false;
				}

				consecutiveLines.Add(currentLine);

				if (third == null || fourth == null)
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Clears the grid tiles.
		/// </summary>
		private void ClearTilesGrid()
		{
			m_gridTiles.Children.Clear();
		}

		/// <summary>
		/// Deletes the selected lines.
		/// </summary>
		private void DeleteSelectedLines()
		{
			// With nothing grouped the method returns before taking an undo snapshot or
			// re-evaluating undo availability.
			if (m_selectedLinesByPosition.Count == 0)
				return;

			// Only the orientation of this line is used, and every line grouped here shares it,
			// because both selection paths filter by orientation.
			PatternDesignerGridLineCtl referenceLine = m_selectedLinesByPosition.Values.ToList()[0][0];

			List<PatternDesignerGridLineCtl> linesToDelete = new List<PatternDesignerGridLineCtl>();
			if (referenceLine != null)
			{
				// The snapshot is taken before any change. If no run gets merged, it is popped
				// again below, so the undo stack gains no empty entry.
				Presenter.SaveTilePatternToUndoStack(Presenter.NumberOfRows, Presenter.NumberOfColumns);
				bool hasBeenUpdated = false;

				// Groups are handled in increasing coordinate order. A group that has a line
				// already swallowed by an earlier merge's area is skipped.
				foreach (KeyValuePair<double, List<PatternDesignerGridLineCtl>> pair in m_selectedLinesByPosition.OrderBy(pair => pair.Key))
				{
					List<PatternDesignerGridLineCtl> lines = pair.Value;

					if (lines.Any(linesToDelete.Contains))
					{
						continue;
					}

					List<PatternDesignerGridLineCtl> orderedLines;
					// Lines are ordered along their own direction, so consecutive segments are met
					// end to end when runs are built.
					if (!referenceLine.IsVertical)
					{
						orderedLines = lines.OrderBy(ctl => ctl.LeftOrTopPoint.X).ToList();
					}
					else
					{
						orderedLines = lines.OrderBy(ctl => ctl.LeftOrTopPoint.Y).ToList();
					}

					List<PatternDesignerGridLineCtl> consecutiveLines = new List<PatternDesignerGridLineCtl>();
					foreach (PatternDesignerGridLineCtl line in orderedLines)
					{
						if (!CheckIfLineExtremitiesAreValid(line, ref consecutiveLines))
							continue;

						PatternDesignerGridLineCtl topLeftLine = consecutiveLines.First();
						PatternDesignerGridLineCtl bottomRightLine = consecutiveLines.Last();

						// Finds the nearest perpendicular axes before and after the run. If either
						// is missing the run is not cleared, so the next segment can extend it.
						GridPoint topLeftAxisIntersection = TryFindTopOrLeftAxis(topLeftLine, bottomRightLine, line);
						GridPoint bottomRightAxisIntersection = TryFindBottomOrRightAxis(topLeftLine, bottomRightLine, line);

						if (topLeftAxisIntersection == null || bottomRightAxisIntersection == null)
						{
							continue;
						}

						// Tiles whose top-left corner lies in the rectangle are dropped, and so
						// are the same-orientation lines strictly inside it. One tile covering the
						// rectangle is then added. Example: corners (0,0) and (2,1) give a tile at
						// (0,0) with width 2 and height 1.
						List<PatternDesignerTilePresenter> tilesToRemove = GetAllTilesInArea(topLeftAxisIntersection, bottomRightAxisIntersection);
						List<PatternDesignerGridLineCtl> linesToRemove = GetAllLinesInAreaWithPrecision(topLeftAxisIntersection, bottomRightAxisIntersection, referenceLine.IsVertical);

						Presenter.Tiles.RemoveAll(tilesToRemove.Contains);
						linesToDelete.AddRange(linesToRemove);

						// Keys are copied so that entries can be removed from the dictionary
						// inside the loop.
						foreach (var key in Presenter.PointsToLinesDictionnary.Keys.ToList())
						{
							PatternDesignerGridLineCtl lineCtl = Presenter.PointsToLinesDictionnary[key];
							if (consecutiveLines.Contains(lineCtl) || linesToRemove.Contains(lineCtl))
							{
								Presenter.PointsToLinesDictionnary.Remove(key);
							}
						}

						var newTile = new PatternDesignerTilePresenter(topLeftAxisIntersection.X, topLeftAxisIntersection.Y, bottomRightAxisIntersection.X - topLeftAxisIntersection.X, bottomRightAxisIntersection.Y - topLeftAxisIntersection.Y);
						Presenter.Tiles.Add(newTile);

						consecutiveLines.Clear();

						hasBeenUpdated = true;
					}
				}

				// Tile elements are rebuilt only after at least one merge. Otherwise the snapshot
				// taken above is discarded.
				if (hasBeenUpdated)
				{
					m_selectedLinesByPosition.Clear();
					Presenter.GenerateTileElements();
				}
				else
				{
					Presenter.UndoRedoManager.UndoStack.Pop();
				}
			}

			Presenter.UndoRedoManager.EvaluateUndoRedoAvailability();
		}

		/// <summary>
		/// Ends the line deletion.
		/// </summary>
		private void EndLineDeletion()
		{
			foreach (PatternDesignerGridLineCtl line in Presenter.PointsToLinesDictionnary.Values)
			{
				if (!line.IsHighlightedForDeletion)
					continue;

				// Lines in the same column (vertical, by X) or the same row (horizontal, by Y)
				// share one list.
				double key = line.IsVertical ? line.LeftOrTopPoint.X : line.LeftOrTopPoint.Y;
				if (!m_selectedLinesByPosition.ContainsKey(key))
				{
					m_selectedLinesByPosition.Add(key, new List<PatternDesignerGridLineCtl>());
				}
				List<PatternDesignerGridLineCtl> parallelLines = m_selectedLinesByPosition[key];
				if (!parallelLines.Contains(line))
				{
					parallelLines.Add(line);
				}
			}

			DeleteSelectedLines();
		}

		/// <summary>
		/// Uses exact comparisons. It returns lines of the given orientation that lie fully within
		/// the rectangle along their own direction and touch or cross it across that direction. A
		/// null corner, which happens when the mouse sits exactly on the origin's coordinate,
		/// yields an empty list.
		/// </summary>
		private List<PatternDesignerGridLineCtl> GetAllLinesInArea(GridPoint topLeft, GridPoint bottomRight, bool selectVerticalLines)
		{
			if (topLeft == null || bottomRight == null)
			{
				return new List<PatternDesignerGridLineCtl>();
			}

			// Looking for vertical tiles, in the range y = [a, b], x = [c, d].
			if (selectVerticalLines)
			{
				return Presenter.PointsToLinesDictionnary.Values.ToList().FindAll(line => line.LeftOrTopPoint.Y >= topLeft.Y &&
																						   line.RightOrBottomPoint.Y <= bottomRight.Y &&
																						   line.LeftOrTopPoint.X <= bottomRight.X &&
																						   line.RightOrBottomPoint.X >= topLeft.X &&
																						   line.IsVertical == selectVerticalLines);
			}
			// Looking for horizontal tiles, in the range x = [a, b], y = [c, d].
			else
			{
				return Presenter.PointsToLinesDictionnary.Values.ToList().FindAll(line => line.LeftOrTopPoint.X >= topLeft.X &&
																						   line.RightOrBottomPoint.X <= bottomRight.X &&
																						   line.LeftOrTopPoint.Y <= bottomRight.Y &&
																						   line.RightOrBottomPoint.Y >= topLeft.Y &&
																						   line.IsVertical == selectVerticalLines);
			}
		}

		/// <summary>
		/// Uses tolerance comparisons. Lines must lie within the rectangle along their own
		/// direction and strictly inside it across that direction, so lines on the rectangle's
		/// edges are kept as its boundary.
		/// </summary>
		private List<PatternDesignerGridLineCtl> GetAllLinesInAreaWithPrecision(GridPoint topLeftPoint, GridPoint bottomRightPoint, bool selectVerticalLines)
		{
			// Looking for vertical tiles, in the range y = [a, b], x = [c, d].
			if (selectVerticalLines)
			{
				return Presenter.PointsToLinesDictionnary.Values.ToList().FindAll(line =>
					GridPoint.IsLargerOrEqualWithPrecision(line.LeftOrTopPoint.Y, topLeftPoint.Y, true) &&
					GridPoint.IsSmallerOrEqualWithPrecision(line.RightOrBottomPoint.Y, bottomRightPoint.Y, true) &&
					GridPoint.IsSmallerThanWithPrecision(line.LeftOrTopPoint.X, bottomRightPoint.X) &&
					GridPoint.IsLargerThanWithPrecision(line.RightOrBottomPoint.X, topLeftPoint.X) &&
					line.IsVertical == selectVerticalLines);

			}
			// Looking for horizontal tiles, in the range x = [a, b], y = [c, d].
			else
			{
				return Presenter.PointsToLinesDictionnary.Values.ToList().FindAll(line =>
					GridPoint.IsLargerOrEqualWithPrecision(line.LeftOrTopPoint.X, topLeftPoint.X) &&
					GridPoint.IsSmallerOrEqualWithPrecision(line.RightOrBottomPoint.X, bottomRightPoint.X) &&
					GridPoint.IsSmallerThanWithPrecision(line.LeftOrTopPoint.Y, bottomRightPoint.Y, true) &&
					GridPoint.IsLargerThanWithPrecision(line.RightOrBottomPoint.Y, topLeftPoint.Y, true) &&
					line.IsVertical == selectVerticalLines);
			}
		}

		/// <summary>
		/// Gets all tiles in area.
		/// </summary>
		private List<PatternDesignerTilePresenter> GetAllTilesInArea(GridPoint topLeftPoint, GridPoint bottomRightPoint)
		{
			// A tile is in the area when its top-left corner lies in the half-open ranges [left,
			// right) and [top, bottom). Tiles that merely touch the right or bottom edge are
			// excluded.
			List<PatternDesignerTilePresenter> linesToDelete = new List<PatternDesignerTilePresenter>();

			foreach (PatternDesignerTilePresenter tile in Presenter.Tiles)
			{
				if (GridPoint.IsLargerOrEqualWithPrecision(tile.PosX, topLeftPoint.X) &&
				GridPoint.IsSmallerThanWithPrecision(tile.PosX, bottomRightPoint.X) &&
				GridPoint.IsLargerOrEqualWithPrecision(tile.PosY, topLeftPoint.Y, true) &&
				GridPoint.IsSmallerThanWithPrecision(tile.PosY, bottomRightPoint.Y, true))
				{
					linesToDelete.Add(tile);
				}
			}

			return linesToDelete;
		}

		/// <summary>
		/// Yields the far end points (Item2) of lines of the given orientation that form an axis
		/// with startPoint and end beyond it, in ascending order of their start coordinate. Being
		/// an iterator, it scans the dictionary again each time enumeration begins, which happens
		/// once per outer point in TryFindBottomOrRightAxis.
		/// </summary>
		private IEnumerable<GridPoint> NextPointOnAxis(GridPoint startPoint, bool isAxisVertical)
		{
			List<Tuple<GridPoint, GridPoint>> prePrefilteredPoints = new List<Tuple<GridPoint, GridPoint>>();
			List<Tuple<GridPoint, GridPoint>> prefilteredPoints = new List<Tuple<GridPoint, GridPoint>>();

			foreach (KeyValuePair<Tuple<GridPoint, GridPoint>, PatternDesignerGridLineCtl> entry in Presenter.PointsToLinesDictionnary)
			{
				PatternDesignerGridLineCtl line = entry.Value;
				Tuple<GridPoint, GridPoint> points = entry.Key;

				if (isAxisVertical)
				{
					if (points.Item2.FormsVerticalAxisWith(startPoint) && line.IsVertical == isAxisVertical && GridPoint.IsLargerThanWithPrecision(points.Item2.Y, startPoint.Y, isAxisVertical))
					{
						prePrefilteredPoints.Add(points);
					}
				}
				else
				{
					if (points.Item2.FormsHorizontalAxisWith(startPoint) && line.IsVertical == isAxisVertical && GridPoint.IsLargerThanWithPrecision(points.Item2.X, startPoint.X, isAxisVertical))
					{
						prePrefilteredPoints.Add(points);
					}
				}
			}

			if (isAxisVertical)
			{
				prefilteredPoints = new List<Tuple<GridPoint, GridPoint>>(prePrefilteredPoints.OrderBy(tuple => tuple.Item1.Y));
			}
			else
			{
				prefilteredPoints = new List<Tuple<GridPoint, GridPoint>>(prePrefilteredPoints.OrderBy(tuple => tuple.Item1.X));
			}

			foreach (Tuple<GridPoint, GridPoint> tuple in prefilteredPoints)
			{
				yield return tuple.Item2;
			}
		}

		/// <summary>
		/// Mirrors NextPointOnAxis in the other direction: it takes lines that start before
		/// startPoint and yields their near end points (Item1), nearest first through the reversed
		/// ascending sort.
		/// </summary>
		private IEnumerable<GridPoint> PreviousPointOnAxis(GridPoint startPoint, bool isAxisVertical)
		{
			List<Tuple<GridPoint, GridPoint>> prePrefilteredPoints = new List<Tuple<GridPoint, GridPoint>>();
			List<Tuple<GridPoint, GridPoint>> prefilteredPoints = new List<Tuple<GridPoint, GridPoint>>();

			foreach (KeyValuePair<Tuple<GridPoint, GridPoint>, PatternDesignerGridLineCtl> entry in Presenter.PointsToLinesDictionnary)
			{
				PatternDesignerGridLineCtl line = entry.Value;
				Tuple<GridPoint, GridPoint> points = entry.Key;

				if (isAxisVertical)
				{
					if (points.Item2.FormsVerticalAxisWith(startPoint) && line.IsVertical == isAxisVertical && GridPoint.IsSmallerThanWithPrecision(points.Item1.Y, startPoint.Y, isAxisVertical))
					{
						prePrefilteredPoints.Add(points);
					}
				}
				else
				{
					if (points.Item2.FormsHorizontalAxisWith(startPoint) && line.IsVertical == isAxisVertical && GridPoint.IsSmallerThanWithPrecision(points.Item1.X, startPoint.X, isAxisVertical))
					{
						prePrefilteredPoints.Add(points);
					}
				}
			}

			if (isAxisVertical)
			{
				prefilteredPoints = new List<Tuple<GridPoint, GridPoint>>(prePrefilteredPoints.OrderBy(tuple => tuple.Item1.Y).Reverse());
			}
			else
			{
				prefilteredPoints = new List<Tuple<GridPoint, GridPoint>>(prePrefilteredPoints.OrderBy(tuple => tuple.Item1.X).Reverse());
			}

			foreach (Tuple<GridPoint, GridPoint> tuple in prefilteredPoints)
			{
				yield return tuple.Item1;
			}
		}

		/// <summary>
		/// Refreshes the selected grid lines.
		/// </summary>
		/// <param name="e">The <see cref="MouseEventArgs"/> instance containing the event data.</param>
		private void RefreshSelectedGridLines(MouseEventArgs e)
		{
			// A move with the left button up cancels any drag highlight. This covers a release
			// that happened outside the grid, where OnEndLineDelete would not run.
			if (e.LeftButton == MouseButtonState.Released)
			{
				foreach (PatternDesignerGridLineCtl line in Presenter.PointsToLinesDictionnary.Values)
				{
					line.IsHighlightedForDeletion = false;
				}
				Presenter.IsInLineDeleteMode = false;
				m_selectedLinesByPosition.Clear();
			}

			if (m_lineDeleteOrigin == null || !Presenter.IsInLineDeleteMode)
				return;

			PatternDesignerGridLineCtl normalDestination = null;
			Point mousePosition = Presenter.GetMousePosRelativeToGrid(e);
			// Find the current that the mouse is on, if the mouse is not currently on an elligible line, don't highlight anything else.
			foreach (PatternDesignerGridLineCtl ctl in m_elligibleSelectionCandidates)
			{
				// When several candidates contain the mouse point, the last one in sorted order
				// wins.
				if (ctl.IsPointBetweenBoundaries(new GridPoint(mousePosition)))
					normalDestination = ctl;
			}
			if (normalDestination != null)
			{
				// Return all lines to unhighlighted mode.
				foreach (PatternDesignerGridLineCtl line in Presenter.PointsToLinesDictionnary.Values)
				{
					// Highlights are reset except on the origin, and then reapplied below to the
					// new range. When the mouse is on no candidate, the old highlights stay and
					// the range collapses to the origin.
					if (line != m_lineDeleteOrigin)
						line.IsHighlightedForDeletion = false;
				}
			}
			else
			{
				// Will always be under the mouse since ctl reference to line.IsMouseOver which is queried/updated on each MouseEvent.
				normalDestination = m_lineDeleteOrigin;
			}

			// Example: candidates [a, b, c, d], origin c at index 2 and mouse on a at index 0. The
			// indexes swap, and GetRange(0, 3) gives a, b and c.
			int minIndex = m_elligibleSelectionCandidates.IndexOf(m_lineDeleteOrigin);
			int maxIndex = m_elligibleSelectionCandidates.IndexOf(normalDestination);
			if (minIndex > maxIndex)
			{
				int temp = maxIndex;
				maxIndex = minIndex;
				minIndex = temp;
			}

			// Get range for highlighting the multiple points from the origin ctl to the current ctl.
			List<PatternDesignerGridLineCtl> linesToHighLight = m_elligibleSelectionCandidates.GetRange(minIndex, maxIndex - minIndex + 1);

			// Parallel lines.
			SelectParallelLines(ref linesToHighLight, mousePosition);

			// Highlight the selected lines.
			foreach (PatternDesignerGridLineCtl ctl in linesToHighLight)
			{
				ctl.IsHighlightedForDeletion = true;
			}
		}

		/// <summary>
		/// Refreshes the selected split tiles.
		/// </summary>
		/// <param name="e">The <see cref="MouseEventArgs"/> instance containing the event data.</param>
		private void RefreshSelectedSplitTiles(MouseEventArgs e)
		{
			// Removes the split-line preview of the last hovered tile once the mouse leaves the
			// tile grid, except in extended split mode.
			if (!Presenter.IsInExtendedLineSplitMode && !m_gridTiles.IsMouseOver && Presenter.MouseOverTile != null)
			{
				Presenter.MouseOverTile.RemoveSplitLines();
			}
		}

		/// <summary>
		/// Widens the highlight across the axis up to the mouse. Example: a vertical run at X = 2
		/// from Y = 0 to 3 with the mouse at X = 5 gives the rectangle (2,0) to (5,3), so the
		/// vertical lines between X = 2 and 5 inside Y 0 to 3 are added. The run's own lines can be
		/// added twice, which only sets the same flag again.
		/// </summary>
		private void SelectParallelLines(ref List<PatternDesignerGridLineCtl> linesToHighLight, Point pos)
		{
			PatternDesignerGridLineCtl min = linesToHighLight.First();
			PatternDesignerGridLineCtl max = linesToHighLight.Last();
			bool isVertical = min.IsVertical;

			List<PatternDesignerGridLineCtl> parallelLines = new List<PatternDesignerGridLineCtl>();

			GridPoint topLeft = null;
			GridPoint bottomRight = null;

			if (isVertical)
			{
				// Mouse to the right of origin.
				if (pos.X > min.LeftOrTopPoint.X)
				{
					topLeft = min.LeftOrTopPoint;
					bottomRight = new GridPoint(pos.X, max.RightOrBottomPoint.Y);
				}
				// Mouse to the left of origin.
				else if (pos.X < min.LeftOrTopPoint.X)
				{
					topLeft = new GridPoint(pos.X, min.LeftOrTopPoint.Y);
					bottomRight = max.RightOrBottomPoint;
				}
			}
			else
			{
				// Mouse below origin.
				if (pos.Y > min.LeftOrTopPoint.Y)
				{
					topLeft = min.LeftOrTopPoint;
					bottomRight = new GridPoint(max.RightOrBottomPoint.X, pos.Y);
				}
				// Mouse above origin.
				else if (pos.Y < min.LeftOrTopPoint.Y)
				{
					topLeft = new GridPoint(min.LeftOrTopPoint.X, pos.Y);
					bottomRight = max.RightOrBottomPoint;
				}
			}

			parallelLines = GetAllLinesInArea(topLeft, bottomRight, isVertical);

			// Add lines to highlight.
			linesToHighLight.AddRange(parallelLines);
		}

		/// <summary>
		/// Tries the find bottom or right axis.
		/// </summary>
		/// <returns></returns>
		private GridPoint TryFindBottomOrRightAxis(PatternDesignerGridLineCtl leftOrTopMostLine, PatternDesignerGridLineCtl rightOrBottomMostLine, PatternDesignerGridLineCtl currentLine)
		{
			// For a vertical run this walks horizontal lines to the right of the run's top and
			// bottom end points. It returns the bottom point of the first pair for which
			// Presenter.AxisExistsBetween holds, or null when there is none. For a horizontal run
			// the roles of the axes swap.
			GridPoint lastPointOnAxis = null;
			bool found = false;
			foreach (GridPoint point in NextPointOnAxis(leftOrTopMostLine.LeftOrTopPoint, !currentLine.IsVertical))
			{
				foreach (GridPoint point2 in NextPointOnAxis(rightOrBottomMostLine.RightOrBottomPoint, !currentLine.IsVertical))
				{
					if (!Presenter.AxisExistsBetween(point, point2)) continue;
					found = true;
					lastPointOnAxis = point2;
					break;
				}
				if (found)
					break;
			}
			return lastPointOnAxis;
		}

		/// <summary>
		/// Tries the find top or left axis.
		/// </summary>
		/// <returns></returns>
		private GridPoint TryFindTopOrLeftAxis(PatternDesignerGridLineCtl leftOrTopMostLine, PatternDesignerGridLineCtl rightOrBottomMostLine, PatternDesignerGridLineCtl currentLine)
		{
			// Mirrors TryFindBottomOrRightAxis on the top or left side, nearest candidates first.
			// It returns the point on the first line's side of the first connected pair, which
			// becomes the merged tile's top-left corner.
			GridPoint lastPointOnAxis = null;
			bool found = false;
			foreach (GridPoint point in PreviousPointOnAxis(leftOrTopMostLine.LeftOrTopPoint, !currentLine.IsVertical))
			{
				foreach (GridPoint point2 in PreviousPointOnAxis(rightOrBottomMostLine.RightOrBottomPoint, !currentLine.IsVertical))
				{
					if (!Presenter.AxisExistsBetween(point, point2)) continue;
					found = true;
					lastPointOnAxis = point;
					break;
				}
				if (found)
					break;
			}
			return lastPointOnAxis;
		}

		#endregion Private Methods
	}
}
