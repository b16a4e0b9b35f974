using System.Windows;

using Lantedor.Sentinel.Resources;

namespace Lantedor.Platform.Windows.Controls.Timeline.Events
{
    /// <summary>
    /// Interaction logic for BlockingPopupCtl.xaml
    /// </summary>
    public partial class BlockingPopupCtl
    {
        #region Properties

        /// <summary>
        /// Identifies the <see cref="Message" /> dependency property.
        /// </summary>
        public static readonly DependencyProperty MessageProperty =
            DependencyProperty.Register(
                nameof(Message),
                typeof(string),
                typeof(BlockingPopupCtl));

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
        /// Initializes a new instance of the <see cref="BlockingPopupCtl" /> class.
        /// </summary>
        public BlockingPopupCtl()
        {
            InitializeComponent();
        }
        #endregion

        #region Initialization

        /// <summary>
        /// Initializes the popup settings.
        /// </summary>
        /// <param name="playbackEvent">The playback event.</param>
        public void Initialize(BlockingEvent playbackEvent)
        {
            // The resource string is a format string with BlockLevel as its only argument. The
            // message is built once, and BlockLevel never changes afterward.
            Message = string.Format(TLanguage.GetString(9532), playbackEvent.BlockLevel);
        }
        #endregion
    }
}
