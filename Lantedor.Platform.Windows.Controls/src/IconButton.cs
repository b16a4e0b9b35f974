/*
 * Shows a product image inside a button. The Icon dependency property holds which image, and each
 * change to it swaps the source of the one Image control that serves as the button's content.
 */
using System.Windows;
using System.Windows.Controls;
using Lantedor.Sentinel.Common.Enumerations.Images;
using Lantedor.Sentinel.Resources;

namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// A button that shows one image of the product's image set.
    /// </summary>
    public class IconButton : Button
    {
        /// <summary>
        /// WPF calls the change callback only when the value actually changes, so a button left at
        /// the default icon keeps an image with no source.
        /// </summary>
        public static readonly DependencyProperty IconProperty =
            DependencyProperty.Register(nameof(Icon), typeof(LargeImage), typeof(IconButton), new PropertyMetadata(default(LargeImage), OnIconPropertyChanged));

        private readonly Image m_image = new Image { Stretch = System.Windows.Media.Stretch.Uniform };

        public IconButton()
        {
            Content = m_image;
        }

        public LargeImage Icon
        {
            get { return (LargeImage)GetValue(IconProperty); }
            set { SetValue(IconProperty, value); }
        }

        private static void OnIconPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is IconButton button)
            {
                button.m_image.Source = ImageProvider.GetImageSource((LargeImage)e.NewValue);
            }
        }
    }
}
