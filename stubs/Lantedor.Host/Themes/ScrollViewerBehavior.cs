// Stand-in for the host themes' scroll viewer behaviour (Lantedor.Themes): whether a themed scroll viewer corrects its scrolling.
using System.Windows;

namespace Lantedor.Themes
{
    public static class ScrollViewerBehavior
    {
        public static readonly DependencyProperty FixScrollingProperty = DependencyProperty.RegisterAttached(
            "FixScrolling", typeof(bool), typeof(ScrollViewerBehavior), new PropertyMetadata(true));

        public static bool GetFixScrolling(DependencyObject element) => (bool)element.GetValue(FixScrollingProperty);

        public static void SetFixScrolling(DependencyObject element, bool value) => element.SetValue(FixScrollingProperty, value);
    }
}
