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
    }
}
