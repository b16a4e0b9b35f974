// Stand-in for Lantedor.Windows.Controls.DependencyObjectHelper (host toolkit's visual and logical tree searches, assembly Lantedor.Windows.Controls).
using System.Windows;
using System.Windows.Media;

namespace Lantedor.Windows.Controls
{
    public static class DependencyObjectHelper
    {
        /// <summary>The nearest ancestor of type T (through the visual tree, else the logical tree), or null.</summary>
        public static T FindAncestor<T>(this DependencyObject element) where T : DependencyObject
        {
            DependencyObject current = element == null ? null : Parent(element);
            while (current != null)
            {
                if (current is T found)
                    return found;
                current = Parent(current);
            }
            return null;
        }

        /// <summary>The first descendant of type T in the visual tree, breadth first, or null.</summary>
        public static T FindFirstVisualChildOfType<T>(this DependencyObject element) where T : DependencyObject
        {
            if (element == null)
                return null;
            var pending = new System.Collections.Generic.Queue<DependencyObject>();
            pending.Enqueue(element);
            while (pending.Count > 0)
            {
                DependencyObject current = pending.Dequeue();
                if (!(current is Visual) && !(current is System.Windows.Media.Media3D.Visual3D))
                    continue;
                int count = VisualTreeHelper.GetChildrenCount(current);
                for (int i = 0; i < count; i++)
                {
                    DependencyObject child = VisualTreeHelper.GetChild(current, i);
                    if (child is T found)
                        return found;
                    pending.Enqueue(child);
                }
            }
            return null;
        }

        /// <summary>The first descendant of type T in the logical tree, breadth first, or null.</summary>
        public static T FindFirstLogicalChildOfType<T>(this DependencyObject element) where T : DependencyObject
        {
            if (element == null)
                return null;
            var pending = new System.Collections.Generic.Queue<DependencyObject>();
            pending.Enqueue(element);
            while (pending.Count > 0)
            {
                foreach (object child in LogicalTreeHelper.GetChildren(pending.Dequeue()))
                {
                    if (child is T found)
                        return found;
                    if (child is DependencyObject next)
                        pending.Enqueue(next);
                }
            }
            return null;
        }

        private static DependencyObject Parent(DependencyObject element)
        {
            if (element is Visual || element is System.Windows.Media.Media3D.Visual3D)
            {
                DependencyObject visualParent = VisualTreeHelper.GetParent(element);
                if (visualParent != null)
                    return visualParent;
            }
            return LogicalTreeHelper.GetParent(element);
        }

        /// <summary>Every descendant of type T in the visual tree, depth first in child order.</summary>
        public static System.Collections.Generic.IEnumerable<T> FindVisualChildren<T>(this DependencyObject element) where T : DependencyObject
        {
            if (element == null || (!(element is Visual) && !(element is System.Windows.Media.Media3D.Visual3D)))
                yield break;
            int count = VisualTreeHelper.GetChildrenCount(element);
            for (int i = 0; i < count; i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(element, i);
                if (child is T found)
                    yield return found;
                foreach (T descendant in FindVisualChildren<T>(child))
                    yield return descendant;
            }
        }
    }
}
