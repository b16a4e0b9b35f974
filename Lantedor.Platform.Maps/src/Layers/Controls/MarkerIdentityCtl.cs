#region Imports

#region SDK

using System.Windows;
using System.Windows.Controls;

#endregion

#endregion

namespace Lantedor.Platform.Maps.Layers.Controls
{
    /// <summary>
    /// Interaction logic for MarkerIdentityCtl.xaml
    /// </summary>
    public partial class MarkerIdentityCtl : UserControl
    {
        #region Events

        /// <summary>
        /// Hide event of the marker identity control.
        /// </summary>
        public event VoidDelegate Hiden;

        #endregion

        #region Constructors

        public MarkerIdentityCtl()
        {
            // Loads the XAML and connects the button's Click to OnHideClick. Without it the
            // control has no content and the hide button is never wired.
            InitializeComponent();
        }

        #endregion

        #region Accessors

        /// <summary>
        /// Gets or sets the name of the marker.
        /// </summary>
        public string MarkerName
        {
            // Returns an empty string until a value is set, because that is the registered
            // default. It can still return null if null is assigned.
            get { return (string)GetValue(MarkerNameProperty); }
            // Bindings and XAML set the dependency property directly and skip this setter, so
            // extra logic placed here would not always run.
            set { SetValue(MarkerNameProperty, value); }
        }

        /// <summary>
        /// Gets or sets the description of the marker.
        /// </summary>
        public string MarkerDescription
        {
            get { return (string)GetValue(MarkerDescriptionProperty); }
            set { SetValue(MarkerDescriptionProperty, value); }
        }

        #endregion

        #region Events management

        /// <summary>
        /// Handles the click event on the Hide button.
        /// </summary>
        /// <param name="sender">Not used.</param>
        /// <param name="e">Not used.</param>
        private void OnHideClick(object sender, RoutedEventArgs e)
        {
            // Clicking hides nothing by itself. It only raises the event, so the hosting view must
            // subscribe and hide the control. When no handler is attached, the click has no
            // effect.
            if (Hiden != null)
            {
                Hiden();
            }
        }
        #endregion

        #region Dependency Properties

        /// <summary>
        /// Defines the <see cref="MarkerName"/> property.
        /// </summary>
        public static readonly DependencyProperty MarkerNameProperty = DependencyProperty.Register("MarkerName", typeof(string), typeof(MarkerIdentityCtl), new PropertyMetadata(string.Empty));

        /// <summary>
        /// Defines the <see cref="MarkerDescription"/> property.
        /// </summary>
        public static readonly DependencyProperty MarkerDescriptionProperty = DependencyProperty.Register("MarkerDescription", typeof(string), typeof(MarkerIdentityCtl), new PropertyMetadata(string.Empty));

        #endregion
    }
}
