using System.Windows;
using System.Windows.Input;
using Lantedor.Platform.Common.Enumerations;
using Lantedor.Windows.Data.Commands;

namespace Lantedor.Platform.Windows.Controls.Logon.TestConfiguration
{
    /// <summary>
    /// The browser log class, inherit by the user and defines the desired log output and
    /// log visual appearance.
    /// </summary>
    public abstract class ViewableBrowserLog : DependencyObject
    {
        #region Statics

        /// <summary>
        /// Identifies the Collapsed dependency property.
        /// </summary>
        public static readonly DependencyProperty CollapsedProperty =
                    DependencyProperty.Register(
                        "Collapsed",
                        typeof(bool),
                        typeof(ViewableBrowserLog),
                        new PropertyMetadata(true));

        /// <summary>
        /// Identifies the LogSeverity dependency property
        /// </summary>
        public static readonly DependencyProperty LogSeverityProperty =
                    DependencyProperty.Register(
                        "LogSeverity",
                        typeof(LogSeverity),
                        typeof(ViewableBrowserLog),
                        new PropertyMetadata(default(LogSeverity)));

        /// <summary>
        /// Identifies the Uri dependency property.
        /// </summary>
        public static readonly DependencyProperty UriProperty =
                    DependencyProperty.Register(
                        "Uri",
                        typeof(string),
                        typeof(ViewableBrowserLog),
                        new PropertyMetadata(string.Empty));

        /// <summary>
        /// Identifies the DetailedMessage dependency property.
        /// </summary>
        public static readonly DependencyProperty DetailedMessageProperty =
                    DependencyProperty.Register(
                        "DetailedMessage",
                        typeof(string),
                        typeof(ViewableBrowserLog),
                        new PropertyMetadata(string.Empty));

        /// <summary>
        /// Identifies the ShortDescription dependency property.
        /// </summary>
        public static readonly DependencyProperty ShortDescriptionProperty =
                    DependencyProperty.Register(
                        "ShortDescription",
                        typeof(string),
                        typeof(ViewableBrowserLog),
                        new PropertyMetadata(string.Empty));

        /// <summary>
        /// Identifies the  TypeDescription dependency property.
        /// </summary>
        public static readonly DependencyProperty TypeDescriptionProperty =
                    DependencyProperty.Register(
                        "TypeDescription",
                        typeof(string),
                        typeof(ViewableBrowserLog),
                        new PropertyMetadata(string.Empty));

        #endregion Statics

        #region Fields

        /// <summary>
        /// Created on first access to ShowDetailCommand and reused afterwards.
        /// </summary>
        private RelayCommand m_showDetailCommand;

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="ViewableBrowserLog"/> class.
        /// </summary>
        public ViewableBrowserLog()
        {
        }

        #region Properties

        /// <summary>
        /// Gets the command allowing to hide or show the described log item concise vs detail states
        /// </summary>
        public ICommand ShowDetailCommand
        {
            get
            {
                // Lazy creation means every binding to ShowDetailCommand gets the same command
                // instance.
                return m_showDetailCommand ?? (m_showDetailCommand = new RelayCommand(ShowDetail));
            }
        }

        /// <summary>
        /// Gets or sets the uri reported by the activation console server
        /// </summary>
        public string Uri
        {
            // The dependency properties let a view bind to and update each log entry; the string
            // properties default to empty rather than null.
            get { return (string)GetValue(UriProperty); }
            set { SetValue(UriProperty, value); }
        }

        /// <summary>
        /// Gets or sets the detailed message reported by the activation console server
        /// </summary>
        public string DetailedMessage
        {
            get { return (string)GetValue(DetailedMessageProperty); }
            set { SetValue(DetailedMessageProperty, value); }
        }

        /// <summary>
        /// The short description of the log.
        /// </summary>
        public string ShortDescription
        {
            get { return (string)GetValue(ShortDescriptionProperty); }
            set { SetValue(ShortDescriptionProperty, value); }
        }

        /// <summary>
        /// The type description of the log
        /// </summary>
        public string TypeDescription
        {
            get { return (string)GetValue(TypeDescriptionProperty); }
            set { SetValue(TypeDescriptionProperty, value); }
        }

        /// <summary>
        /// The log severity
        /// </summary>
        public LogSeverity LogSeverity
        {
            get { return (LogSeverity)GetValue(LogSeverityProperty); }
            set { SetValue(LogSeverityProperty, value); }
        }

        /// <summary>
        /// Indicates whether detailed properties are hidden or visible
        /// </summary>
        public bool Collapsed
        {
            // Defaults to true, so a new entry starts with its details hidden until ShowDetail is
            // called.
            get { return (bool)GetValue(CollapsedProperty); }
            set { SetValue(CollapsedProperty, value); }
        }
        #endregion Properties

        #region Public methods
        /// <summary>
        /// Hide or Show the detailed message of a log uri
        /// </summary>
        public void ShowDetail()
        {
            // Each call flips the state, so two calls return to the original view.
            Collapsed = !Collapsed;
        }
        #endregion Public methods

        /// <summary>
        /// The filter.
        /// </summary>
        /// <param name="searchText">The key words.</param>
        /// <returns>True, if match the keywords</returns>
        public abstract bool BrowserLogfilter(string searchText);

        /// <summary>
        /// Parse the outpout text of a log
        /// </summary>
        /// <returns>The parsed output string</returns>
        public abstract string ParseOutputText();
    }
}
