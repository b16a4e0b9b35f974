using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Lantedor.Platform.Maps.Common;
using Lantedor.Platform.Maps.Controls;
using Lantedor.Platform.Maps.Items;
using Lantedor.Themes;

namespace Lantedor.Platform.Maps.Thumbs
{
    /// <summary>
    /// Represent the middle point of the field of view used for rotation.
    /// </summary>
    public class FieldOfViewArcThumbMiddle : FieldOfViewArcThumb
    {
        /// <summary>
        /// These are captured in OnThumbDragStarted and reused by every delta of the same drag.
        /// </summary>
        private FieldOfViewAdorner m_adorner;
        private Canvas m_canvas;
        private Point m_centerPoint;
        private FieldOfViewMapItem m_element;
        private double m_initialAngle;
        private Vector m_startVector;

        /// <summary>
        /// Initializes a new instance of the <see cref="FieldOfViewArcThumbMiddle"/> class.
        /// </summary>
        public FieldOfViewArcThumbMiddle()
        {
            // The handlers do nothing until SetFieldOfViewAdorner has supplied the map item.
            DragDelta += OnThumbDragDelta;
            DragStarted += OnThumbDragStarted;
        }

        /// <summary>
        /// Initializes the <see cref="FieldOfViewArcThumbMiddle"/> class.
        /// </summary>
        static FieldOfViewArcThumbMiddle()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(FieldOfViewArcThumbMiddle),
                new FrameworkPropertyMetadata(typeof(FieldOfViewArcThumbMiddle)));
        }

        /// <summary>
        /// Invoked whenever application code or internal processes (such as a rebuilding layout pass) call <see
        /// cref="M:System.Windows.Controls.Control.ApplyTemplate" />. In simplest terms, this means the method is
        /// called just before a UI element displays in an application. For more information, see Remarks.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            Lantedor.Windows.Controls.SurfaceEditor.Thumbs.AnchorPointThumb thumb =
                Template.FindName("PART_AnchorPointThumbMiddle", this) as Lantedor.Windows.Controls.SurfaceEditor.Thumbs.AnchorPointThumb;
            if (thumb != null)
            {
                Style = thumb.Style;
            }
        }

        /// <summary>
        /// Called when [thumb drag delta].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="DragDeltaEventArgs"/> instance containing the event data.</param>
        private void OnThumbDragDelta(object sender, DragDeltaEventArgs e)
        {
            // m_canvas stays null if no Canvas ancestor was found at drag start, and deltas are
            // then ignored.
            if (m_element != null && m_canvas != null)
            {
                Vector endVector = Point.Subtract(Mouse.GetPosition(m_canvas), m_centerPoint);
                var angle = Vector.AngleBetween(m_startVector, endVector);
                double angleRounded = 0;
                // AngleBetween gives signed degrees. Negative values are rounded and then shifted
                // into 0..360, so -30.4 becomes -30 and then 330.
                if (Math.Round(angle, 0) < 0)
                {
                    angleRounded = 360 + Math.Round(angle, 0);
                }
                else
                {
                    angleRounded = Math.Round(angle, 0);
                }

                // The length follows the mouse distance from the centre even when rotation is not
                // applied below.
                m_adorner.SetLength(endVector.Length);

                // Rotation is applied only when blind spot detection is off or the item is fixed.
                // Otherwise the drag changes only the length.
                if (!m_element.BlindSpotDetectionEnabled || m_element.IsFixed)
                {
                    // Wraps the result below 360. For example, initial 300 plus 90 gives 30.
                    m_adorner.ApplyNewOffset((m_initialAngle + angleRounded) % 360);
                }
                m_adorner.InvalidateMeasure();
            }
        }

        /// <summary>
        /// Called when [thumb drag started].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="DragStartedEventArgs"/> instance containing the event data.</param>
        private void OnThumbDragStarted(object sender, DragStartedEventArgs e)
        {
            if (m_element != null)
            {
                m_canvas = FindParent<Canvas>(m_element);

                if (m_canvas != null)
                {
                    // The centre is the element's render transform origin in canvas coordinates,
                    // so angles are measured around the rotation pivot.
                    m_centerPoint = m_element.TranslatePoint(new Point(m_element.ActualWidth * m_element.RenderTransformOrigin.X,
                                                                     m_element.ActualHeight * m_element.RenderTransformOrigin.Y),
                                                            m_canvas);

                    Point mousePosition = Mouse.GetPosition(m_canvas);
                    m_startVector = Point.Subtract(mousePosition, m_centerPoint);

                    // Each delta is measured from this starting angle and vector, not from the
                    // previous delta, so rounding does not add up over a drag.
                    m_initialAngle = m_adorner.Angle;
                }
            }
        }

        /// <summary>
        /// Sets the field of view adorner.
        /// </summary>
        /// <param name="fov">The fov.</param>
        /// <param name="fieldOfViewMapItem">The field of view map item.</param>
        public void SetFieldOfViewAdorner(FieldOfViewAdorner fov, FieldOfViewMapItem fieldOfViewMapItem)
        {
            m_element = fieldOfViewMapItem;
            m_adorner = fov;
        }
    }
}
