namespace Lantedor.Platform.Windows.Controls.Tools
{
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Media;
    using Lantedor.Platform.Windows.Controls.ToolbarItems;

    /// <summary>
    /// Defines the button tool for <see cref="Designer"/>
    /// </summary>
    public class ButtonTool : DesignerToolbarItem
    {
        #region Members

        /// <summary>
        /// The icon property
        /// </summary>
        public static readonly DependencyProperty IconProperty = DependencyProperty.Register("Icon", typeof(ImageSource), typeof(ButtonTool));

        /// <summary>
        /// The title property
        /// </summary>
        public static readonly DependencyProperty TitleProperty = DependencyProperty.Register("Title", typeof(string), typeof(ButtonTool));

        /// <summary>
        /// The <see cref="ClickCommand"/> property
        /// </summary>
        public static readonly DependencyProperty ClickCommandProperty = DependencyProperty.Register("ClickCommand", typeof(ICommand), typeof(ButtonTool), new PropertyMetadata(new RoutedCommand()));

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the click command
        /// </summary>
        public ICommand ClickCommand
        {
            // The default is one shared RoutedCommand instance created by the metadata, used by
            // every ButtonTool that does not set its own.
            get { return (ICommand)GetValue(ClickCommandProperty); }
            set { SetValue(ClickCommandProperty, value); }
        }

        /// <summary>
        /// Gets or sets icon.
        /// </summary>
        /// <value>The icon.</value>
        public ImageSource Icon
        {
            get => (ImageSource)GetValue(IconProperty);
            set => SetValue(IconProperty, value);
        }

        /// <summary>
        /// Gets or sets title.
        /// </summary>
        /// <value>The title.</value>
        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }
        #endregion

        #region Init

        /// <summary>
        /// Initializes static members of the <see cref="ButtonTool"/> class.
        /// </summary>
        static ButtonTool()
        {
            // Makes IsEnabled inherit down the visual tree, so disabling a container disables the
            // tool.
            IsEnabledProperty.OverrideMetadata(typeof(ButtonTool), new FrameworkPropertyMetadata(true, FrameworkPropertyMetadataOptions.Inherits));
            // The default style key points at this type so the theme supplies its template.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ButtonTool), new FrameworkPropertyMetadata(typeof(ButtonTool)));
        }
        #endregion

    }
}
