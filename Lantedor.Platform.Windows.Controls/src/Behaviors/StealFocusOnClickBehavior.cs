using System.Windows;
using System.Windows.Input;
using System.Windows.Interactivity;

namespace Lantedor.Platform.Windows.Controls.Behaviors
{
    /// <summary>
    /// A behavior which moves the focus to the associated element when the user clicks it
    /// </summary>
    public class StealFocusOnClickBehavior: Behavior<FrameworkElement>
    {
        /// <summary>
        /// Begins monitoring mouse events
        /// </summary>
        protected override void OnAttached()
        {
            AssociatedObject.MouseDown += OnMouseDown;
            base.OnAttached();
        }

        /// <summary>
        /// Stops monitoring mouse events
        /// </summary>
        protected override void OnDetaching()
        {
            AssociatedObject.MouseDown -= OnMouseDown;
            base.OnDetaching();
        }

        private void OnMouseDown(object sender, MouseButtonEventArgs e)
        {
            // A press that something else has already handled keeps the current focus.
            if (e.Handled) { return; }

            var scope = FocusManager.GetFocusScope(AssociatedObject);
            if (scope != null)
            {
                // Sets the logical focus within the element's focus scope; this does not by itself
                // move keyboard focus.
                FocusManager.SetFocusedElement(scope, AssociatedObject);
            }
        }
    }
}
