// Stand-in for Lantedor.Windows.Controls.NavigationBarItem (host WPF toolkit): an entry of a NavigationBar, with a header and an image.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Lantedor.Windows.Controls
{
    public class NavigationBarItem : ListBoxItem
    {
        public static readonly DependencyProperty HeaderProperty =
            DependencyProperty.Register(nameof(Header), typeof(object), typeof(NavigationBarItem));

        public static readonly DependencyProperty ImageProperty =
            DependencyProperty.Register(nameof(Image), typeof(ImageSource), typeof(NavigationBarItem));

        public object Header
        {
            get { return GetValue(HeaderProperty); }
            set { SetValue(HeaderProperty, value); }
        }

        public ImageSource Image
        {
            get { return (ImageSource)GetValue(ImageProperty); }
            set { SetValue(ImageProperty, value); }
        }
    }
}
