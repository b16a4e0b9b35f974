// Stand-in for the toolkit's ControlBehavior (Lantedor.Windows.Controls): the attached IsReadOnly flag of a view,
// inherited by the elements below it.
using System.Windows;

namespace Lantedor.Windows.Controls
{
    public static class ControlBehavior
    {
        public static readonly DependencyProperty IsReadOnlyProperty = DependencyProperty.RegisterAttached(
            "IsReadOnly", typeof(bool), typeof(ControlBehavior),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.Inherits));

        public static bool GetIsReadOnly(DependencyObject element)
        {
            return (bool)element.GetValue(IsReadOnlyProperty);
        }

        public static void SetIsReadOnly(DependencyObject element, bool value)
        {
            element.SetValue(IsReadOnlyProperty, value);
        }
    }
}
