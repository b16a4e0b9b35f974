// Stand-in for Lantedor.Windows.Controls.VectorButton (host platform's button drawn from a vector icon, assembly Lantedor.Windows.Controls).
using System.Windows;
using System.Windows.Controls;

namespace Lantedor.Windows.Controls
{
    public class VectorButton : Button
    {
        public static readonly DependencyProperty TitleProperty = DependencyProperty.Register(nameof(Title), typeof(string), typeof(VectorButton));

        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }
    }
}
