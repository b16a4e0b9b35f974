/*
 * Defines a WPF control for one straight segment of the pattern designer grid, held as two copied
 * GridPoint endpoints in a space where 0 and 1 mark the outer edges. Orientation is derived on
 * each access from whether the endpoints share X within the horizontal tolerance, and
 * ContainsLine, IsOnSameAxisAs and IsPointBetweenBoundaries branch on it to compare along the
 * line's own axis. Initialize binds ParentGridHeight and ParentGridWidth to the actual size of the
 * nearest enclosing Grid.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;


namespace Lantedor.Synergis.Tiles.Designer
{
    public partial class PatternDesignerGridLineCtl : UserControl
    {
        #region Dependency properties



        /// <summary>
        /// A property registered without metadata takes the type's default, so CanBeRemoved
        /// defaults to false and the GridPoint endpoints default to null.
        /// </summary>
        public static readonly DependencyProperty CanBeRemovedProperty = DependencyProperty.Register(nameof(CanBeRemoved), typeof(bool),
            typeof(PatternDesignerGridLineCtl));

        public static readonly DependencyProperty IsHighlightedForDeletionProperty = DependencyProperty.Register(nameof(IsHighlightedForDeletion), typeof(bool), 
            typeof(PatternDesignerGridLineCtl), new PropertyMetadata(false));

        public static readonly DependencyProperty IsHighlightedForSelectionProperty = DependencyProperty.Register(nameof(IsHighlightedForSelection), typeof(bool), 
            typeof(PatternDesignerGridLineCtl), new PropertyMetadata(false));

        public static readonly DependencyProperty LeftOrTopPointProperty = DependencyProperty.Register(nameof(LeftOrTopPoint), typeof(GridPoint),
            typeof(PatternDesignerGridLineCtl));

        public static readonly DependencyProperty ParentGridHeightProperty = DependencyProperty.Register(nameof(ParentGridHeight), typeof(double), 
            typeof(PatternDesignerGridLineCtl), new PropertyMetadata(0.0));

        public static readonly DependencyProperty ParentGridWidthProperty = DependencyProperty.Register(nameof(ParentGridWidth), typeof(double), 
            typeof(PatternDesignerGridLineCtl), new PropertyMetadata(0.0));

        public static readonly DependencyProperty RightOrBottomPointProperty = DependencyProperty.Register(nameof(RightOrBottomPoint), typeof(GridPoint),
            typeof(PatternDesignerGridLineCtl));

        #endregion

        #region Public properties

        public bool CanBeRemoved
        {
            get { return (bool)GetValue(CanBeRemovedProperty); }
            set { SetValue(CanBeRemovedProperty, value); }
        }

        public List<PatternDesignerGridLineCtl> DependentNeighbors { get; set; }

        /// <summary>
        /// This is set once, in the constructor; a line lying wholly at or beyond 0, or at or
        /// beyond 1, on its fixed coordinate sits on the pattern border.
        /// </summary>
        public bool IsExteriorLine { get; private set; }

        public bool IsHighlightedForDeletion
        {
            get { return (bool)GetValue(IsHighlightedForDeletionProperty); }
            set { SetValue(IsHighlightedForDeletionProperty, value); }
        }

        public bool IsHighlightedForSelection
        {
            get { return (bool)GetValue(IsHighlightedForSelectionProperty); }
            set { SetValue(IsHighlightedForSelectionProperty, value); }
        }

        /// <summary>
        /// This is recomputed from the current endpoints on each access. A degenerate line whose
        /// endpoints also share Y within tolerance still counts as vertical.
        /// </summary>
        public bool IsVertical => LeftOrTopPoint.FormsVerticalAxisWith(RightOrBottomPoint);

        public GridPoint LeftOrTopPoint
        {
            get { return (GridPoint)GetValue(LeftOrTopPointProperty); }
            set { SetValue(LeftOrTopPointProperty, value); }
        }

        public double ParentGridHeight
        {
            get { return (double)GetValue(ParentGridHeightProperty); }
            set { SetValue(ParentGridHeightProperty, value); }
        }

        public double ParentGridWidth
        {
            get { return (double)GetValue(ParentGridWidthProperty); }
            set { SetValue(ParentGridWidthProperty, value); }
        }

        public GridPoint RightOrBottomPoint
        {
            get { return (GridPoint)GetValue(RightOrBottomPointProperty); }
            set { SetValue(RightOrBottomPointProperty, value); }
        }

        #endregion

        #region Public methods

        public PatternDesignerGridLineCtl(GridPoint leftOrTopPoint, GridPoint rightOrBottomPoint)
        {
            // The endpoints are copied, so later changes to the caller's GridPoint objects do not
            // move this line.
            LeftOrTopPoint = new GridPoint(leftOrTopPoint.X, leftOrTopPoint.Y);
            RightOrBottomPoint = new GridPoint(rightOrBottomPoint.X, rightOrBottomPoint.Y);

            if (IsVertical)
            {
                // The comparisons here are exact, with no tolerance: a vertical line from (1, 0)
                // to (1, 0.5) is exterior, but one at X 0.999 is interior.
                IsExteriorLine = (leftOrTopPoint.X <= 0.0 && rightOrBottomPoint.X <= 0.0) || (leftOrTopPoint.X >= 1.0 && rightOrBottomPoint.X >= 1.0);
            }
            else
            {
                IsExteriorLine = (leftOrTopPoint.Y <= 0.0 && rightOrBottomPoint.Y <= 0.0) || (leftOrTopPoint.Y >= 1.0 && rightOrBottomPoint.Y >= 1.0);
            }


            InitializeComponent();
        }

        /// <summary>
        /// Check if the current line contains the otherLine given in parameter
        /// </summary>
        public bool ContainsLine(PatternDesignerGridLineCtl otherLine)
        {
            // Both lines must share orientation and lie on one axis, judged by their first
            // endpoints.
            if (IsVertical != otherLine.IsVertical || !IsOnSameAxisAs(otherLine))
            {
                return false;
            }
            if (IsVertical)
            {
                // Containment is strict at both ends. For a vertical line from Y 0 to 1, a segment
                // from 0.2 to 0.8 is contained, but one from 0 to 0.5 is not, because its start
                // equals 0 within tolerance.
                return GridPoint.IsLargerThanWithPrecision(otherLine.LeftOrTopPoint.Y, LeftOrTopPoint.Y, IsVertical) &&
                       GridPoint.IsSmallerThanWithPrecision(otherLine.RightOrBottomPoint.Y, RightOrBottomPoint.Y, IsVertical);
            }
            return (GridPoint.IsLargerThanWithPrecision(otherLine.LeftOrTopPoint.X, LeftOrTopPoint.X, IsVertical) &&
                    GridPoint.IsSmallerThanWithPrecision(otherLine.RightOrBottomPoint.X, RightOrBottomPoint.X, IsVertical));
        }

        /// <summary>
        /// Binds the parent grid size properties to the enclosing grid
        /// </summary>
        public void Initialize()
        {
            // Both sizes come from the nearest enclosing Grid. OneWay means its ActualHeight and
            // ActualWidth flow into these properties and never back.
            Binding heightBinding = new Binding
            {
                Path = new PropertyPath(ActualHeightProperty.Name),
                RelativeSource = new RelativeSource(RelativeSourceMode.FindAncestor) { AncestorType = typeof(Grid) },
                Mode = BindingMode.OneWay
            };
            Binding widthBinding = new Binding
            {
                Path = new PropertyPath(ActualWidthProperty.Name),
                RelativeSource = new RelativeSource(RelativeSourceMode.FindAncestor) { AncestorType = typeof(Grid) },
                Mode = BindingMode.OneWay
            };
            SetBinding(ParentGridHeightProperty, heightBinding);
            SetBinding(ParentGridWidthProperty, widthBinding);
        }

        public bool IsOnSameAxisAs(PatternDesignerGridLineCtl line)
        {
            if (line.IsVertical != IsVertical)
            {
                return false;
            }
            // Only the LeftOrTopPoint of each line is compared: X within the horizontal tolerance
            // for vertical lines, and Y within the vertical tolerance for horizontal ones.
            if (IsVertical && line.LeftOrTopPoint.FormsVerticalAxisWith(LeftOrTopPoint)) { return true; }
            if (!IsVertical && line.LeftOrTopPoint.FormsHorizontalAxisWith(LeftOrTopPoint)) { return true; }

            return false;
        }

        public bool IsPointBetweenBoundaries(GridPoint pos)
        {
            if (IsVertical)
            {
                // Only the coordinate along the line is checked, with strict exact comparisons.
                // For a vertical line from Y 0.2 to 0.6, a point at Y 0.4 passes whatever its X,
                // while Y 0.2 fails. If LeftOrTopPoint does not hold the smaller coordinate, every
                // point fails.
                return pos.Y < RightOrBottomPoint.Y && pos.Y > LeftOrTopPoint.Y;
            }
            else
            {
                return pos.X < RightOrBottomPoint.X && pos.X > LeftOrTopPoint.X;
            }
        }

        public Tuple<GridPoint, GridPoint> LineExtremitiesAsTuple()
        {
            // The stored GridPoint instances are returned, not copies, so changing their X or Y
            // alters this line's endpoints.
            return new Tuple<GridPoint, GridPoint>(LeftOrTopPoint, RightOrBottomPoint);
        }

        #endregion
    }


}
