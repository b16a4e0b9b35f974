// Stand-in for the host platform's visual tree helpers (over System.Windows.Media.VisualTreeHelper).
using System.Windows;
using System.Windows.Media;

namespace Lantedor.Windows.Data.VisualTree
{
    public static class VisualTreeExtensions
    {
        /// <summary>The nearest ancestor of that type (the element itself too, when asked), or null.</summary>
        public static T FindParent<T>(this DependencyObject element, bool includeSelf) where T : DependencyObject
        {
            DependencyObject current = includeSelf ? element : GetParent(element);
            while (current != null)
            {
                if (current is T found)
                    return found;
                current = GetParent(current);
            }
            return null;
        }

        private static DependencyObject GetParent(DependencyObject element)
        {
            return element is Visual || element is System.Windows.Media.Media3D.Visual3D
                ? VisualTreeHelper.GetParent(element)
                : LogicalTreeHelper.GetParent(element);
        }
    }
}
