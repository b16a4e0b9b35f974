using System.Windows;
using System.Windows.Media;

namespace Lantedor.Platform.Maps.Designer.ToolbarItems
{
    /// <summary>
    /// A toolbar item of the map designer shown as a button with a title and an icon. It is enabled
    /// only while <see cref="CanExecute"/> allows it; the check runs again whenever the designer loads
    /// or unloads a map.
    /// </summary>
    public class ButtonToolbarItem : MapToolbarItem
    {
        /// <summary>
        /// The <see cref="Title"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TitleProperty =
            DependencyProperty.Register(nameof(Title), typeof(string), typeof(ButtonToolbarItem));

        /// <summary>
        /// The <see cref="Icon"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IconProperty =
            DependencyProperty.Register(nameof(Icon), typeof(ImageSource), typeof(ButtonToolbarItem));

        static ButtonToolbarItem()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ButtonToolbarItem), new FrameworkPropertyMetadata(typeof(ButtonToolbarItem)));
            IsEnabledProperty.OverrideMetadata(typeof(ButtonToolbarItem), new FrameworkPropertyMetadata(true, null, CoerceIsEnabled));
        }

        /// <summary>
        /// Gets or sets the title of the button.
        /// </summary>
        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        /// <summary>
        /// Gets or sets the icon of the button.
        /// </summary>
        public ImageSource Icon
        {
            get => (ImageSource)GetValue(IconProperty);
            set => SetValue(IconProperty, value);
        }

        /// <summary>
        /// Whether the button can be used now: by default once the designer has a map loaded (always
        /// when the item has no designer).
        /// </summary>
        protected virtual bool CanExecute()
        {
            return Designer == null || Designer.IsMapLoaded;
        }

        private static object CoerceIsEnabled(DependencyObject d, object baseValue)
        {
            var item = d as ButtonToolbarItem;
            return item != null && (bool)baseValue && item.CanExecute();
        }
    }
}
