using System;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows;
using Rect = System.Windows.Rect;
using System.Windows.Input;

namespace Lantedor.Platform.Maps.Thumbs
{
    /// <summary>
    /// Interactive thumb that act as a field of view extremity that has angle computation capability
    /// </summary>
    public abstract class FieldOfViewArcThumbExtremity : FieldOfViewArcThumb
    {
        #region Constructor and Destructor

        /// <summary>
        /// Initializes a new instance of the <see cref="FieldOfViewArcThumbExtremity"/> class.
        /// </summary>
        protected FieldOfViewArcThumbExtremity()
        {
            // Both handlers stay attached for the thumb's lifetime and do nothing until
            // SetAdornedElement has supplied an element.
            DragDelta += OnThumbDragDelta;
            DragStarted += OnThumbDragStarted;
        }

        #endregion

        #region Members

        /// <summary>
        /// The element
        /// </summary>
        protected Items.FieldOfViewMapItem m_element;

        /// <summary>
        /// The center point
        /// </summary>
        protected Point m_centerPoint;

        /// <summary>
        /// The parent canvas
        /// </summary>
        protected Canvas m_canvas;

        /// <summary>
        /// The start vector
        /// </summary>
        protected Vector m_startVector;

        /// <summary>
        /// The initial angle
        /// </summary>
        protected double m_initialAngle;
        #endregion

        #region Public Methods

        /// <summary>
        /// Sets the adorned element.
        /// </summary>
        /// <param name="fieldOfViewMapItem">The map item element.</param>
        public void SetAdornedElement(Items.FieldOfViewMapItem fieldOfViewMapItem)
        {
            m_element = fieldOfViewMapItem;
        }

        #endregion

        #region Behaviors

        /// <summary>
        /// Gets the initial angle of the control.
        /// </summary>
        /// <returns></returns>
        protected double GetInitialAngle()
        {
            double angle = 0;

            if (m_element != null)
            {
                 // Half the angle of view, rounded to whole degrees. A negative half is shifted
                 // into 0..360, so -30 gives 330 and 90 stays 90.
                 var rounded =Math.Round(m_element.AngleOfView / 2d,0);
                angle = rounded < 0 ? 360 + rounded : rounded;
            }

            // The modulo turns a result of exactly 360 into 0.
            return angle % 360;
        }

        /// <summary>
        /// Get the angle of view from the initial angle (location) and the current rotation of the control.
        /// </summary>
        /// <param name="initialAngle">The initial angle.</param>
        /// <param name="rotate">The rotate.</param>
        /// <returns></returns>
        abstract public double GetAngleOfView(double initialAngle, double rotate);

        #endregion

        #region Event handling

        /// <summary>
        /// Called when [thumb drag started].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.Controls.Primitives.DragStartedEventArgs"/> instance containing the event data.</param>
        private void OnThumbDragStarted(object sender, DragStartedEventArgs e)
        {
            if (m_element != null)
            {
                // The centre and start vector are taken in canvas coordinates, so they share a
                // frame with the mouse positions read in each drag delta. Without a parent canvas
                // the whole drag is ignored.
                m_canvas = FindParent<Canvas>(m_element);
                if (m_canvas != null)
                {
                    // The pivot is the render-transform origin scaled from relative units to
                    // pixels. For example, origin (0.5, 1) on a 100x40 element gives (50, 40)
                    // before translation to the canvas.
                    m_centerPoint = m_element.TranslatePoint(new Point(m_element.ActualWidth * m_element.RenderTransformOrigin.X,
                                                                     m_element.ActualHeight * m_element.RenderTransformOrigin.Y),
                                                                     m_canvas);

                    Point start = Mouse.GetPosition(m_canvas);
                    m_startVector = Point.Subtract(start, m_centerPoint);
                    // Captured once per drag so that every delta is measured from the drag start
                    // rather than accumulated.
                    m_initialAngle = GetInitialAngle();
                }
            }
        }

        /// <summary>
        /// Called when [thumb drag delta].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.Controls.Primitives.DragDeltaEventArgs"/> instance containing the event data.</param>
        private void OnThumbDragDelta(object sender, DragDeltaEventArgs e)
        {
            if (m_element != null && m_canvas != null)
            {
                // The angle changes only when blind spot detection is off or the item is fixed.
                if (!m_element.BlindSpotDetectionEnabled || m_element.IsFixed)
                {
                    Point end = Mouse.GetPosition(m_canvas);

                    Vector offset = Point.Subtract(end, m_centerPoint);

                    // Signed angle in degrees from the start vector to the current pointer vector,
                    // in the range -180..180.
                    double angle = Vector.AngleBetween(m_startVector, offset);

                    m_element.AngleOfView = GetAngleOfView(m_initialAngle, angle);

                    // Forces a new layout pass so the arc is redrawn with the new angle.
                    m_element.InvalidateMeasure();
                }
            }
        }

        #endregion
    }
}
