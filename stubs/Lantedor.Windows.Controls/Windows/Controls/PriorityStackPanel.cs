// Stand-in for Lantedor.Windows.Controls.PriorityStackPanel (host platform's stack panel, assembly Lantedor.Windows.Controls).
namespace Lantedor.Windows.Controls
{
    public class PriorityStackPanel : System.Windows.Controls.StackPanel
    {
        /// <summary>The order of a child in the panel (lower first).</summary>
        public static readonly System.Windows.DependencyProperty PriorityProperty = System.Windows.DependencyProperty.RegisterAttached("Priority", typeof(int), typeof(PriorityStackPanel), new System.Windows.PropertyMetadata(0));

        public static void SetPriority(System.Windows.UIElement element, int value) => element.SetValue(PriorityProperty, value);

        public static int GetPriority(System.Windows.UIElement element) => (int)element.GetValue(PriorityProperty);
    }
}
