using System.Windows;

namespace Lantedor.Platform.Windows.Controls.Timeline.Events
{
    /// <summary>
    /// Interaction logic for LongTermStoragePopupCtl.xaml
    /// </summary>
    public partial class LongTermStoragePopupCtl
    {
        #region Properties

        /// <summary>
        /// Identifies the <see cref="Message" /> dependency property.
        /// </summary>
        public static readonly DependencyProperty MessageProperty =
            DependencyProperty.Register(
                nameof(Message),
                typeof(string),
                typeof(LongTermStoragePopupCtl));

        /// <summary>
        /// Gets or sets the message.
        /// </summary>
        /// <value>The message.</value>
        public string Message
        {
            get { return (string)GetValue(MessageProperty); }
            set { SetValue(MessageProperty, value); }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="LongTermStoragePopupCtl" /> class.
        /// </summary>
        public LongTermStoragePopupCtl()
        {
            // Loads the XAML whose TextBlock binds to Message through ElementName=ctl.
            InitializeComponent();
        }
        #endregion

        #region Initialization

        /// <summary>
        /// Initializes the popup settings.
        /// </summary>
        /// <param name="message">The message.</param>
        public void Initialize(string message)
        {
            // Setting the dependency property updates the bound TextBlock. A null message leaves
            // it empty.
            Message = message;
        }
        #endregion
    }
}
