using System.Windows;
using Lantedor.Windows.Controls.SurfaceEditor.Thumbs;
using Lantedor.Themes;

namespace Lantedor.Platform.Maps.Thumbs
{
    /// <summary>
    /// Represent the point at the start of the field of view.
    /// </summary>
    public class FieldOfViewArcThumbStart : FieldOfViewArcThumbExtremity
    {
        /// <summary>
        /// Initializes the <see cref="FieldOfViewArcThumbStart"/> class.
        /// </summary>
        static FieldOfViewArcThumbStart()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(FieldOfViewArcThumbStart),
                new FrameworkPropertyMetadata(typeof(FieldOfViewArcThumbStart)));
        }

        /// <summary>
        /// Invoked whenever application code or internal processes (such as a rebuilding layout pass) call <see
        /// cref="M:System.Windows.Controls.Control.ApplyTemplate" />. In simplest terms, this means the method is
        /// called just before a UI element displays in an application. For more information, see Remarks.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            AnchorPointThumb thumb = Template.FindName("PART_AnchorPointThumbStart", this) as AnchorPointThumb;
            if (thumb != null)
            {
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
            // Twice the difference. For example, initialAngle 30 and rotate 15 give 30. A result
            // of 360 or more with rotate below initialAngle is capped at 360: initialAngle 200 and
            // rotate 10 give 380, which becomes 360.
            double angleOfView = (initialAngle - rotate) * 2;
            if (angleOfView >= 360 && rotate < initialAngle)
            {
                angleOfView = 360;
            }
            return angleOfView;
        }

    }
}
