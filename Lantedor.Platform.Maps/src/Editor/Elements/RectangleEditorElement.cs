using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using Lantedor.Windows.Controls.SurfaceEditor.Adorners;

namespace Lantedor.Platform.Maps.Editor.Elements
{
    /// <summary>
    /// Element to draw rectangle.
    /// </summary>
    public class RectangleEditorElement : EditorElement
    {
        #region Fields
        public static readonly DependencyProperty DashStyleProperty =
            DependencyProperty.Register(
                "DashStyle",
                typeof(DashStyle),
                typeof(RectangleEditorElement),
                new PropertyMetadata(DashStyles.Solid));

        public static readonly DependencyProperty StrokeThicknessProperty =
            DependencyProperty.Register(
                "StrokeThickness",
                typeof(double),
                typeof(RectangleEditorElement),
                new PropertyMetadata(1.0));

        /// <summary>
        /// One adorner instance is created per element and reused on every activate and deactivate.
        /// </summary>
        private readonly ResizeRotateAdorner m_adorner;

        /// <summary>
        /// NaN marks "no anchor yet". The first UpdateDrawing call takes the current X and Y as the
        /// fixed corner, so the element must be positioned before drawing starts.
        /// </summary>
        private Point m_startPosition = new Point(double.NaN, double.NaN);
        #endregion


        #region Properties
        /// <summary>
        /// Gets or sets the dash style.
        /// </summary>
        /// <value>
        /// The dash style.
        /// </value>
        public DashStyle DashStyle
        {
            get { return (DashStyle)GetValue(DashStyleProperty); }
            set { SetValue(DashStyleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the thickness of the stroke.
        /// </summary>
        /// <value>
        /// The thickness of the stroke.
        /// </value>
        public double StrokeThickness
        {
            get { return (double)GetValue(StrokeThicknessProperty); }
            set { SetValue(StrokeThicknessProperty, value); }
        }
        #endregion


        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="RectangleEditorElement"/> class.
        /// </summary>
        public RectangleEditorElement()
        {
            // Created now, but not shown until ActivateAdorner attaches it to an adorner layer.
            m_adorner = new ResizeRotateAdorner(this, true, false, false, true);
        }
        #endregion


        /// <summary>
        /// Updates the drawing.
        /// </summary>
        /// <param name="endPosition">The end position.</param>
        public override void UpdateDrawing(Point endPosition)
        {
            // double.Equals treats NaN as equal to NaN, whereas == would always be false here. The
            // anchor is captured only once, so later moves do not reset it.
            if (m_startPosition.X.Equals(double.NaN) || m_startPosition.Y.Equals(double.NaN))
            {
                m_startPosition = new Point(X, Y);
            }

            // When the pointer is back on the anchor, the last size is kept rather than collapsing
            // to zero.
            if (endPosition != m_startPosition)
            {
                double resultPositionX;
                double resultPositionY;
                double resultWidth;
                double resultHeight;

                // The anchor and the pointer may be on either side of each other. For example,
                // anchor (50,50) and end (20,80) give X=20, Width=30, Y=50 and Height=30.
                if (endPosition.X <= m_startPosition.X)
                {
                    resultPositionX = endPosition.X;
                    resultWidth = m_startPosition.X - endPosition.X;
                }
                else
                {
                    resultPositionX = m_startPosition.X;
                    resultWidth = endPosition.X - m_startPosition.X;
                }

                if (endPosition.Y <= m_startPosition.Y)
                {
                    resultPositionY = endPosition.Y;
                    resultHeight = m_startPosition.Y - endPosition.Y;
                }
                else
                {
                    resultPositionY = m_startPosition.Y;
                    resultHeight = endPosition.Y - m_startPosition.Y;
                }

                X = resultPositionX;
                Y = resultPositionY;

                Width = resultWidth;
                Height = resultHeight;

                OnUpdated();
            }
        }

        /// <summary>
        /// Moves by given point.
        /// </summary>
        /// <param name="point">The point.</param>
        public override void Move(Point point)
        {
            // The point is an offset, not a target position. An unplaced element is skipped, since
            // adding to NaN would leave it NaN.
            if (!(double.IsNaN(X) || double.IsNaN(Y)))
            {
                X += point.X;
                Y += point.Y;

                InvalidateVisual();
                OnUpdated();
            }
        }

        /// <summary>
        /// Gets rectangle points.
        /// </summary>
        /// <returns>The rectangle points</returns>
        public override List<Point> GetPoints()
        {
            // Returns the top-left and bottom-right corners. Width and Height are NaN if the
            // rectangle was never sized.
            return new List<Point>
            {
                new Point(X, Y),
                new Point(X + Width, Y + Height)
            };
        }

        /// <summary>
        /// Activates the adorner.
        /// </summary>
        public override void ActivateAdorner()
        {
            if (UseAdorners)
            {
                // GetAdornerLayer returns null when no adorner decorator is above the element. In
                // that case nothing is attached and nothing is tracked.
                var adornerLayer = AdornerLayer.GetAdornerLayer(this);
                if ((adornerLayer as AdornerLayer) != null)
                {
                    AddAdorner(m_adorner);
                    adornerLayer.Add(m_adorner);
                }
            }
        }

        /// <summary>
        /// Deactivates the adorner.
        /// </summary>
        public override void DeactivateAdorner()
        {
            if (UseAdorners)
            {
                var adornerLayer = AdornerLayer.GetAdornerLayer(this);
                if ((adornerLayer as AdornerLayer) != null)
                {
                    // The adorner is detached from the layer before it is dropped from tracking.
                    adornerLayer.Remove(m_adorner);
                    RemoveAdorner(m_adorner);
                }
            }
        }

        /// <summary>
        /// When overridden in a derived class, participates in rendering operations that are directed by the layout system. 
        /// The rendering instructions for this element are not used directly when this method is invoked, and are 
        /// instead preserved for later asynchronous use by layout and drawing.
        /// </summary>
        /// <param name="drawingContext">The drawing instructions for a specific element. 
        /// This context is provided to the layout system.</param>
        protected override void OnRender(DrawingContext drawingContext)
        {
            // Drawn at the local origin, because the Canvas position already places the element.
            drawingContext.DrawRectangle(
                FillColor,
                new Pen(
                    StrokeColor,
                    StrokeThickness)
                {
                    DashStyle = DashStyle,
                    LineJoin = PenLineJoin.Round
                },
                new Rect(0, 0, Width, Height));
            base.OnRender(drawingContext);
        }
    }
}
