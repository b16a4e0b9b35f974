using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Lantedor.Platform.Maps.Designer.ToolbarItems
{
    /// <summary>
    /// One entry of the group of buttons a <see cref="PopupToolbarItem"/> shows in its popup.
    /// </summary>
    public class ButtonGroupToolbarElement : Button
    {
        /// <summary>
        /// The <see cref="Title"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TitleProperty =
            DependencyProperty.Register(nameof(Title), typeof(string), typeof(ButtonGroupToolbarElement));

        /// <summary>
        /// The <see cref="Icon"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IconProperty =
            DependencyProperty.Register(nameof(Icon), typeof(ImageSource), typeof(ButtonGroupToolbarElement));

        /// <summary>
        /// Gets or sets the title of the entry.
        /// </summary>
        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        /// <summary>
        /// Gets or sets the icon of the entry.
        /// </summary>
        public ImageSource Icon
        {
            get => (ImageSource)GetValue(IconProperty);
            set => SetValue(IconProperty, value);
        }
    }
}
