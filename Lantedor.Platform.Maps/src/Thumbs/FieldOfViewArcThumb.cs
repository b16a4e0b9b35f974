using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using Lantedor.Platform.Maps.Common;
using Lantedor.Windows.Controls.SurfaceEditor.Thumbs;
using Lantedor.Themes;

namespace Lantedor.Platform.Maps.Thumbs
{
    /// <summary>
    /// Handle a point on the field of view arc.
    /// </summary>
    public abstract class FieldOfViewArcThumb : AnchorPointThumb
    {
        /// <summary>
        /// Gets or sets a value indicating whether this instance is mouse down.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is mouse down; otherwise, <c>false</c>.
        /// </value>
        public bool IsMouseDown { get; set; }

        /// <summary>
        /// Gets or sets the previous horizontal delta change.
        /// </summary>
        /// <value>
        /// The previous horizontal delta change.
        /// </value>
        public double PreviousHorizontalDeltaChange { get; set; }

        /// <summary>
        /// Gets or sets the previous vertical delta change.
        /// </summary>
        /// <value>
        /// The previous vertical delta change.
        /// </value>
        public double PreviousVerticalDeltaChange { get; set; }

        /// <summary>
        /// Gets or sets the position of the thumb.
        /// </summary>
        /// <value>
        /// The position of the thumb.
        /// </value>
        public ArcPointLocation ThumbLocation { get; set; }

        /// <summary>
        /// Initializes the <see cref="FieldOfViewArcThumb"/> class.
        /// </summary>
        static FieldOfViewArcThumb()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(FieldOfViewArcThumb),
                new FrameworkPropertyMetadata(typeof(FieldOfViewArcThumb)));
        }

        /// <summary>
        /// Finds the parent.
        /// </summary>
        /// <typeparam name="T">The type.</typeparam>
        /// <param name="child">The child.</param>
        /// <returns></returns>
        public static T FindParent<T>(DependencyObject child) where T : class
        {
            // Walks up the visual tree one step per call and returns the nearest ancestor of type
            // T, never the child itself. It returns null when the root is reached without a match.
            DependencyObject parentObject = VisualTreeHelper.GetParent(child);

            if (parentObject == null)
                return null;

            if (parentObject is T parent)
            {
                return parent;
            }

            return FindParent<T>(parentObject);
        }

        /// <summary>
        /// Invoked whenever application code or internal processes (such as a rebuilding layout pass) call <see
        /// cref="M:System.Windows.Controls.Control.ApplyTemplate" />. In simplest terms, this means the method is
        /// called just before a UI element displays in an application. For more information, see Remarks.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // Copies the style of the template part when it exists; if the template lacks the
            // part, the current style is kept.
            AnchorPointThumb thumb = Template.FindName("PART_AnchorPointThumb", this) as AnchorPointThumb;
            if (thumb != null)
            {
                Style = thumb.Style;
            }
        }

        /// <summary>
        /// Called before the <see cref="E:System.Windows.UIElement.PreviewMouseDown"/> event occurs.
        /// </summary>
        /// <param name="e">The data for the event.</param>
        protected override void OnPreviewMouseDown(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseDown(e);
            // Set in the preview handler, so the flag is already true before the base thumb
            // handles the press.
            IsMouseDown = true;
        }

        /// <summary>
        /// Called before the <see cref="E:System.Windows.UIElement.PreviewMouseUp"/> event occurs.
        /// </summary>
        /// <param name="e">The data for the event.</param>
        protected override void OnPreviewMouseUp(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseUp(e);
            IsMouseDown = false;
            // The stored deltas are cleared on release, so the next drag starts from zero.
            PreviousHorizontalDeltaChange = 0;
            PreviousVerticalDeltaChange = 0;
        }
    }
}
