using System.Windows;
using Lantedor.Windows.Controls.SurfaceEditor.Thumbs;
using Lantedor.Themes;

namespace Lantedor.Platform.Maps.Thumbs
{
    /// <summary>
    /// Represent the point at the end of the field of view.
    /// </summary>
    public class FieldOfViewArcThumbEnd : FieldOfViewArcThumbExtremity
    {
        /// <summary>
        /// Initializes the <see cref="FieldOfViewArcThumbEnd"/> class.
        /// </summary>
        static FieldOfViewArcThumbEnd()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(FieldOfViewArcThumbEnd),
                new FrameworkPropertyMetadata(typeof(FieldOfViewArcThumbEnd)));
        }

        /// <summary>
        /// Invoked whenever application code or internal processes (such as a rebuilding layout pass) call <see
        /// cref="M:System.Windows.Controls.Control.ApplyTemplate" />. In simplest terms, this means the method is
        /// called just before a UI element displays in an application. For more information, see Remarks.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            AnchorPointThumb thumb = Template.FindName("PART_AnchorPointThumbEnd", this) as AnchorPointThumb;
            if (thumb != null)
            {
                // Adopts the style of the template part when it is present; otherwise the current
                // style is kept.
                Style = thumb.Style;
            }
        }

        /// <summary>
        /// Gets the angle of view.
        /// </summary>
        /// <param name="initialAngle">The initial angle.</param>
        /// <param name="rotate">The rotate.</param>
        /// <returns></returns>
        public override double GetAngleOfView(double initialAngle, double rotate)
        {
            // Twice the sum. For example, initialAngle 30 and rotate 15 give 90. A result of zero
            // or less with rotate below initialAngle becomes a full 360 circle: initialAngle -10
            // and rotate -20 give -60, which becomes 360.
            double angleOfView = (initialAngle + rotate) * 2;
            if (angleOfView <= 0 && rotate < initialAngle)
            {
                angleOfView = 360;
            }
            return angleOfView;
        }
    }
}
