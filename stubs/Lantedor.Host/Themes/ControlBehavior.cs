// Stand-in for the host themes' control behaviour (Lantedor.Themes): attached properties naming which property of a control holds its value and the converter that shows it.
using System.Windows;
using System.Windows.Data;

namespace Lantedor.Themes
{
    public static class ControlBehavior
    {
        public static readonly DependencyProperty ValuePropertyProperty = DependencyProperty.RegisterAttached(
            "ValueProperty", typeof(string), typeof(ControlBehavior), new PropertyMetadata(null));

        public static readonly DependencyProperty ValueConverterPropertyProperty = DependencyProperty.RegisterAttached(
            "ValueConverterProperty", typeof(IValueConverter), typeof(ControlBehavior), new PropertyMetadata(null));

        public static string GetValueProperty(DependencyObject element) => (string)element.GetValue(ValuePropertyProperty);

        public static void SetValueProperty(DependencyObject element, string value) => element.SetValue(ValuePropertyProperty, value);

        public static IValueConverter GetValueConverterProperty(DependencyObject element) => (IValueConverter)element.GetValue(ValueConverterPropertyProperty);

        public static void SetValueConverterProperty(DependencyObject element, IValueConverter value) => element.SetValue(ValueConverterPropertyProperty, value);

        /// <summary>Whether the control shows its value without letting it be changed.</summary>
        public static readonly DependencyProperty IsReadOnlyProperty = DependencyProperty.RegisterAttached(
            "IsReadOnly", typeof(bool), typeof(ControlBehavior), new PropertyMetadata(false));

        public static bool GetIsReadOnly(DependencyObject element) => (bool)element.GetValue(IsReadOnlyProperty);

        public static void SetIsReadOnly(DependencyObject element, bool value) => element.SetValue(IsReadOnlyProperty, value);
    }
}
