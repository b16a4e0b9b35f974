using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Shapes;
using Lantedor.Platform.Maps.Items;
using Lantedor.Windows.Controls.SurfaceEditor.Adorners;
using Point = System.Windows.Point;

namespace Lantedor.Platform.Maps.Editor.Elements
{
    /// <summary>
    /// Editor element used to edit a line.
    /// </summary>
    public class LineEditorElement : EditorElement
    {
        private LineAnchorPointsAdorner m_adorner;
        private readonly Line m_line;

        private readonly FrameworkElement m_hostedElement;
        private Point m_startPosition;
        private Point m_currentPosition;

        /// <summary>
        /// Gets the inner line.
        /// </summary>
        public Line InnerLine
        {
            get
            {
                return m_line;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LineEditorElement"/> class.
        /// </summary>
        /// <param name="hostedElement">The element being edited by the end user.</param>
        public LineEditorElement(FrameworkElement hostedElement)
        {
            m_hostedElement = hostedElement;
            // The hosted element must be a LineShapeItem; any other element throws
            // InvalidCastException here, before bindings are set.
            m_line = ((LineShapeItem)hostedElement).InnerLine;
            SetBindings();
        }

        private void InitAdorner()
        {
            m_adorner = new LineAnchorPointsAdorner(this, m_line);
            // Each call creates a new adorner. Call DeleteAdorner first, or the previous handler
            // stays subscribed.
            m_adorner.AdornersMoved += OnThumbsMoved;
        }

        private void DeleteAdorner()
        {
            // Safe to call repeatedly; only the first call after InitAdorner unsubscribes.
            if (m_adorner != null)
            {
                m_adorner.AdornersMoved -= OnThumbsMoved;
                m_adorner = null;
            }
        }

        /// <summary>
        /// Defines the start position of the shape.
        /// </summary>
        /// <param name="position">The position.</param>
        public void SetStartPosition(Point position)
        {
            // Must be called before SetEndPosition or UpdateDrawing, since both measure from
            // m_startPosition.
            m_startPosition = position;

            X = m_startPosition.X;
            Y = m_startPosition.Y;

            // Positions the hosted element on the canvas; the bindings then mirror it onto this
            // element.
            Canvas.SetLeft(m_hostedElement, X);
            Canvas.SetTop(m_hostedElement, Y);
        }

        /// <summary>
        /// Defines the line progressive drawing during the mouse drag.
        /// </summary>
        /// <param name="position">The position.</param>
        public void SetEndPosition(Point position)
        {
            m_currentPosition = position;

            // It is the width and height of the line, not the Canvas
            Width = System.Math.Abs(position.X - X);
            Height = System.Math.Abs(position.Y - Y);
            UpdateSizeAndPosition();
        }

        /// <summary>
        /// Gets the points.
        /// </summary>
        /// <returns>Return the editor points</returns>
        public override List<Point> GetPoints()
        {
            // These are in the line's local coordinates, relative to the element's top-left
            // corner, not canvas coordinates.
            return new List<Point> { new Point(m_line.X1, m_line.Y1), new Point(m_line.X2, m_line.Y2) };
        }

        private void SetBindings()
        {
            // All four bindings are TwoWay, so a change to Canvas.Top, Canvas.Left, Height or
            // Width on either this element or the hosted element is pushed to the other.
            var bindingY = new Binding
            {
                Source = m_hostedElement,
                Mode = BindingMode.TwoWay,
                Path = new PropertyPath(Canvas.TopProperty)
            };
            SetBinding(Canvas.TopProperty, bindingY);

            var bindingX = new Binding
            {
                Source = m_hostedElement,
                Mode = BindingMode.TwoWay,
                Path = new PropertyPath(Canvas.LeftProperty)
            };
            SetBinding(Canvas.LeftProperty, bindingX);

            var bindingH = new Binding
            {
                Source = m_hostedElement,
                Mode = BindingMode.TwoWay,
                Path = new PropertyPath(HeightProperty)
            };
            SetBinding(HeightProperty, bindingH);

            var bindingW = new Binding
            {
                Source = m_hostedElement,
                Mode = BindingMode.TwoWay,
                Path = new PropertyPath(WidthProperty)
            };
            SetBinding(WidthProperty, bindingW);
        }

        /// <summary>
        /// Handler the Thumb drag operation.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void OnThumbsMoved(object sender, System.EventArgs e)
        {
            // Copies the dragged endpoints from the adorner's shape before the size and origin are
            // recomputed from them.
            m_line.X1 = m_adorner.AdornedShape.X1;
            m_line.X2 = m_adorner.AdornedShape.X2;
            m_line.Y1 = m_adorner.AdornedShape.Y1;
            m_line.Y2 = m_adorner.AdornedShape.Y2;

            if (e.Equals("Start"))
            {
                var oldP = new Point(m_adorner.AdornedShape.X1 - m_line.X1, m_adorner.AdornedShape.Y1 - m_line.Y1);

                X += oldP.X;
                Y += oldP.Y;
            }

            // Computes the bounding box of both endpoints, whichever end comes first. For example,
            // X1=40 and X2=10 give left 10, right 40 and width 30.
            var left = System.Math.Min(m_line.X1, m_line.X2);
            var top = System.Math.Min(m_line.Y1, m_line.Y2);
            var right = System.Math.Max(m_line.X1, m_line.X2);
            var bottom = System.Math.Max(m_line.Y1, m_line.Y2);

            var width = System.Math.Abs(right - left);
            var height = System.Math.Abs(bottom - top);

            // SetCurrentValue sets the size without replacing the hosted element's value source.
            // The TwoWay bindings then carry the new size back to this element.
            m_hostedElement.SetCurrentValue(WidthProperty, width);
            m_hostedElement.SetCurrentValue(HeightProperty, height);

            // Normalizes the line so its start sits at the local origin (0,0) and the element's
            // position absorbs the offset. For example, X1=10, Y1=5, X2=40, Y2=25 becomes X1=0,
            // Y1=0, X2=30, Y2=20, and X and Y each grow by 10 and 5. The point on the canvas stays
            // where it was.
            if ((System.Math.Abs(m_line.X1) > double.Epsilon) || (System.Math.Abs(m_line.Y1) > double.Epsilon))
            {
                var diffP = new Point(m_line.X1, m_line.Y1);
                m_line.X1 = 0;
                m_line.Y1 = 0;

                m_line.X2 -= diffP.X;
                m_line.Y2 -= diffP.Y;

                X += diffP.X;
                Y += diffP.Y;
            }
            else if ((System.Math.Abs(m_line.X2) < double.Epsilon) || (System.Math.Abs(m_line.Y2) < double.Epsilon))
            {
                m_line.X1 = 0;
                m_line.Y1 = 0;
            }

            InvalidateVisual();
        }

        /// <summary>
        /// Returns the points of the element once it has been adorned.
        /// </summary>
        /// <returns>The Points of the element.</returns>
        public List<Point> GetRelativePoints()
        {
            var points = new List<Point>();

            var innerLineStartPoint = new Point(X, Y);
            // The end is computed as start plus (X2, Y2). This holds only while X1 and Y1 stay at
            // 0, which the normalization keeps.
            var innerLineEndPoint = new Point(innerLineStartPoint.X + m_line.X2, innerLineStartPoint.Y + m_line.Y2);

            points.Add(innerLineStartPoint);
            points.Add(innerLineEndPoint);

            return points;
        }

        /// <summary>
        /// Updates this instance start and end point.
        /// </summary>
        /// <param name="endPosition">The end position.</param>
        public override void UpdateDrawing(Point endPosition)
        {
            m_currentPosition = endPosition;

            UpdateSizeAndPosition();
        }

        /// <summary>
        /// Updates the size and position of the element given the start and current position.
        /// </summary>
        private void UpdateSizeAndPosition()
        {
            // dx is the horizontal distance between mouse down and up
            // It is ALWAYS positive because when we define the width and height of the actual drawn shape, we don't want negative values.
            var dx = m_startPosition.X <= m_currentPosition.X ? m_currentPosition.X - m_startPosition.X : m_startPosition.X - m_currentPosition.X;
            // dy is the vertical distance between mouse down and up
            var dy = m_startPosition.Y <= m_currentPosition.Y ? m_currentPosition.Y - m_startPosition.Y : m_startPosition.Y - m_currentPosition.Y;

            // The start is always kept at local (0,0). The end is the signed offset from the
            // start, so it goes negative when dragging left or up, while Width and Height stay
            // absolute. For example, start (100,50) and current (60,80) give X2=-40, Y2=30,
            // Width=40 and Height=30.
            m_line.X1 = 0;
            m_line.Y1 = 0;

            m_line.X2 = m_currentPosition.X - m_startPosition.X;
            m_line.Y2 = m_currentPosition.Y - m_startPosition.Y;

            Width = dx;
            Height = dy;
        }

        /// <summary>
        /// Moves the specified vector.
        /// </summary>
        /// <param name="vector">The vector.</param>
        public override void Move(Point vector)
        {
            // Moving shifts only the element's position. The line's local points are unchanged
            // because they are relative to it.
            X += vector.X;
            Y += vector.Y;
            InvalidateVisual();
        }
    }
}
