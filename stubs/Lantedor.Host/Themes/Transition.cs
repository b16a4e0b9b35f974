// Stand-in for the host platform's entrance/exit animations of elements (Lantedor.Themes.Transition): the end state is applied at once.
using System.Windows;

namespace Lantedor.Themes
{
    public static class Transition
    {
        public static readonly DependencyProperty IsAnimatingProperty =
            DependencyProperty.RegisterAttached("IsAnimating", typeof(bool), typeof(Transition), new PropertyMetadata(false));

        public static bool GetIsAnimating(UIElement element)
        {
            return (bool)element.GetValue(IsAnimatingProperty);
        }

        public static void AnimateOnce(UIElement element, EntranceTransitionType transition)
        {
            element.Visibility = Visibility.Visible;
            element.Opacity = 1.0;
        }

        public static void AnimateOnce(UIElement element, ExitTransitionType transition)
        {
            element.Visibility = Visibility.Collapsed;
        }

        public static readonly DependencyProperty EntranceProperty =
            DependencyProperty.RegisterAttached("Entrance", typeof(EntranceTransitionType), typeof(Transition), new PropertyMetadata(EntranceTransitionType.None));

        public static readonly DependencyProperty ExitProperty =
            DependencyProperty.RegisterAttached("Exit", typeof(ExitTransitionType), typeof(Transition), new PropertyMetadata(ExitTransitionType.None));

        public static readonly DependencyProperty EntranceCompletedProperty =
            DependencyProperty.RegisterAttached("EntranceCompleted", typeof(System.EventHandler), typeof(Transition), new PropertyMetadata(null));

        public static readonly DependencyProperty ExitCompletedProperty =
            DependencyProperty.RegisterAttached("ExitCompleted", typeof(System.EventHandler), typeof(Transition), new PropertyMetadata(null));

        public static void SetEntrance(UIElement element, EntranceTransitionType value) => element.SetValue(EntranceProperty, value);

        public static void SetExit(UIElement element, ExitTransitionType value) => element.SetValue(ExitProperty, value);

        public static void SetEntranceCompleted(UIElement element, System.EventHandler value) => element.SetValue(EntranceCompletedProperty, value);

        public static void SetExitCompleted(UIElement element, System.EventHandler value) => element.SetValue(ExitCompletedProperty, value);

        /// <summary>Whether the exit of the element is called off while the mouse is over it.</summary>
        public static readonly DependencyProperty CancelExitOnMouseOverProperty =
            DependencyProperty.RegisterAttached("CancelExitOnMouseOver", typeof(bool), typeof(Transition), new PropertyMetadata(false));

        public static void SetCancelExitOnMouseOver(UIElement element, bool value) => element.SetValue(CancelExitOnMouseOverProperty, value);
    }
}
