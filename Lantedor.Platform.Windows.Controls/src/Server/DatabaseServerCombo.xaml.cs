/*
 * An editable combo box that lists database server names fetched asynchronously from an IBOServer.
 * Refresh starts BeginGetDatabaseServers and a timer bounded by Timeout, and it records the
 * pending call in m_asyncResult. The callback collects and sorts the names on the calling thread,
 * then moves them onto the Dispatcher to refill DatabaseServers. Cancel and the timer tick clear
 * the pending marker so a new Refresh can start. Text the user types or selects is written back to
 * DatabaseServer and reported through Modified. This reporting is suppressed while Initialize
 * runs.
 */
namespace Lantedor.Platform.Windows.Controls.Server
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using System.Windows.Threading;

    /// <summary>
    /// Interaction logic for DatabaseServerCombo.xaml
    /// </summary>
    public partial class DatabaseServerCombo : UserControl
    {
        #region Private Fields

        /// <summary>
        /// This limit is passed to Truncate both when DatabaseServer is pushed into the combo text
        /// and when the text is kept across a refresh.
        /// </summary>
        private const int MaxDatabaseServerLength = 128;

        /// <summary>
        /// DatabaseServers exposes this collection. After a successful fetch it is cleared and
        /// refilled in sorted order, and it is cleared when Refresh runs without a server.
        /// </summary>
        private readonly ObservableCollection<string> m_databaseServers = new ObservableCollection<string>();

        /// <summary>
        /// The timer is started by Refresh and stopped by Cancel or when results are applied. Its
        /// tick gives up on a request that is still pending.
        /// </summary>
        private readonly DispatcherTimer m_timer = new DispatcherTimer();

        private Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOServer m_boServer;

        /// <summary>
        /// The handle is non-null while a fetch is outstanding. Refresh will not start another
        /// request until Cancel, a timeout or the results handler sets it back to null.
        /// </summary>
        private IAsyncResult m_asyncResult;

        /// <summary>
        /// This flag is true only for the duration of Initialize, and FireModified returns early
        /// while it is set.
        /// </summary>
        private bool m_isInitialization;

        #endregion

        #region Public Dependency Properties

        /// <summary>
        /// Brush paint combo.
        /// </summary>
        public static readonly DependencyProperty ComboBackgroundProperty =
            DependencyProperty.Register("ComboBackground", typeof(Brush), typeof(DatabaseServerCombo), new PropertyMetadata(Brushes.Black));

        /// <summary>
        /// Database server.
        /// </summary>
        public static readonly DependencyProperty DatabaseServerProperty =
            DependencyProperty.Register("DatabaseServer", typeof(string), typeof(DatabaseServerCombo), new PropertyMetadata(string.Empty, OnPropertyDatabaseServerChanged));

        /// <summary>
        /// Editable.
        /// </summary>
        public static readonly DependencyProperty IsEditableProperty =
            DependencyProperty.Register("IsEditable", typeof(bool), typeof(DatabaseServerCombo), new PropertyMetadata(true));

        /// <summary>
        /// The key is private, so IsRefreshing can be read and bound publicly but set only by this
        /// control.
        /// </summary>
        private static readonly DependencyPropertyKey IsRefreshingPropertyKey =
            DependencyProperty.RegisterReadOnly("IsRefreshing", typeof(bool), typeof(DatabaseServerCombo), new PropertyMetadata(false));

        /// <summary>
        /// Is valid server.
        /// </summary>
        public static readonly DependencyProperty IsValidServerProperty =
            DependencyProperty.Register("IsValidServer", typeof(bool), typeof(DatabaseServerCombo), new PropertyMetadata(false));

        /// <summary>
        /// Timeout property.
        /// </summary>
        public static readonly DependencyProperty TimeoutProperty =
            DependencyProperty.Register("Timeout", typeof(TimeSpan), typeof(DatabaseServerCombo), new PropertyMetadata(TimeSpan.FromSeconds(15D)));

        #endregion

        #region Public Events

        /// <summary>
        /// Occur when the combo is modified.
        /// </summary>
        public event EventHandler Modified;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="DatabaseServerCombo"/> class.
        /// </summary>
        public DatabaseServerCombo()
        {
            InitializeComponent();
            m_timer.Tick += OnTimerTimeoutTick;
            // The interval is taken from Timeout here, 15 seconds by default, and read again on
            // every Refresh, so later changes to Timeout apply to the next request.
            m_timer.Interval = Timeout;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Combo background color
        /// </summary>
        public Brush ComboBackground
        {
            get
            {
                return (Brush)GetValue(ComboBackgroundProperty);
            }
            set
            {
                SetValue(ComboBackgroundProperty, value);
            }
        }

        /// <summary>
        /// Database server name.
        /// </summary>
        public string DatabaseServer
        {
            get
            {
                return (string)GetValue(DatabaseServerProperty);
            }
            set
            {
                SetValue(DatabaseServerProperty, value);
            }
        }

        /// <summary>
        /// Gets the list of database servers.
        /// </summary>
        public ObservableCollection<string> DatabaseServers
        {
            get { return m_databaseServers; }
        }

        /// <summary>
        /// Gets or sets if the combo is editable.
        /// </summary>
        public bool IsEditable
        {
            get
            {
                return (bool)GetValue(IsEditableProperty);
            }
            set
            {
                SetValue(IsEditableProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets if the list of database servers is being refreshed.
        /// </summary>
        public bool IsRefreshing
        {
            get
            {
                return (bool)GetValue(IsRefreshingPropertyKey.DependencyProperty);
            }
            private set
            {
                SetValue(IsRefreshingPropertyKey, value);
            }
        }

        /// <summary>
        /// Gets a value indicating whether the Server is defined.
        /// </summary>
        public bool IsValidServer
        {
            get
            {
                return (bool)GetValue(IsValidServerProperty);
            }
            private set
            {
                SetValue(IsValidServerProperty, value);
            }
        }

        /// <summary>
        /// Gets the database server currently initialized.
        /// </summary>
        public Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOServer Server
        {
            get { return m_boServer; }
            private set
            {
                m_boServer = value;
                // IsValidServer is kept in step with the server reference, so it is false whenever
                // Server is null.
                IsValidServer = m_boServer != null;
            }
        }

        /// <summary>
        /// Gets or sets whether the list of database servers includes the local machine name only.
        /// </summary>
        public bool ExpandLocalOnly { get; set; }

        /// <summary>
        /// Gets or sets the Date server selection timeout when fetching list of available database server names.
        /// </summary>
        public TimeSpan Timeout
        {
            get
            {
                return (TimeSpan)GetValue(TimeoutProperty);

            }
            set
            {
                SetValue(TimeoutProperty, value);
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Initializes the combo box with the given server.
        /// </summary>
        /// <param name="server">The server to initialize the combo with.</param>
        public void Initialize(Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOServer server)
        {
            if (server == null)
            {
                throw new ArgumentNullException("server");
            }

            // The flag is set before Server is assigned and Refresh starts, so nothing they
            // trigger through FireModified raises Modified.
            m_isInitialization = true;

            try
            {
                Server = server;
                Refresh();
            }
            finally
            {
                // The flag is reset in the finally block even if Refresh throws. The fetch itself
                // completes later, after the flag is already false.
                m_isInitialization = false;
            }
        }

        /// <summary>
        /// Cancels the asynchronous call
        /// </summary>
        public void Cancel()
        {
            // Clearing the handle and the refreshing flag lets the next Refresh start at once. The
            // BeginGetDatabaseServers call already in progress is not ended here.
            m_asyncResult = null;
            m_timer.Stop();
            IsRefreshing = false;
        }

        /// <summary>
        /// Gets the list of database servers.
        /// </summary>
        public void Refresh()
        {
            // Either condition means a fetch is still pending, so repeated clicks on the refresh
            // button start no extra requests.
            if (IsRefreshing || m_asyncResult != null)
            {
                return;
            }

            if (Server != null)
            {
                // The interval is reapplied before each start so that the current Timeout value is
                // used.
                m_timer.Interval = Timeout;
                m_timer.Start();
                // OnDatabaseServersReceived is the completion callback, and it returns its results
                // to the UI through the Dispatcher.
                m_asyncResult = Server.BeginGetDatabaseServers(ExpandLocalOnly, OnDatabaseServersReceived, null);
                IsRefreshing = true;
            }
            else
            {
                // Without a server there is nothing to query, so the list is emptied instead.
                m_databaseServers.Clear();
            }
        }

        #endregion

        #region Private Methods

        private void FireModified()
        {
            if (m_isInitialization)
            {
                return;
            }

            // The update is deferred to Loaded priority, so the combo's Text is read after the
            // key-up or selection change that triggered it has been processed.
            Dispatcher.BeginInvoke(
                () =>
                {
                    // Modified is raised only when the text actually differs from DatabaseServer.
                    // Setting DatabaseServer also runs OnDatabaseServerChanged, which writes the
                    // truncated value back into the combo.
                    if (DatabaseServer != m_combo.Text)
                    {
                        DatabaseServer = m_combo.Text;
                        if (Modified != null)
                        {
                            Modified(this, EventArgs.Empty);
                        }
                    }
                }, DispatcherPriority.Loaded);
        }

        private void OnDatabaseServerChanged()
        {
            m_combo.Text = DatabaseServer.Truncate(MaxDatabaseServerLength);
        }

        private static void OnPropertyDatabaseServerChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var ctl = sender as DatabaseServerCombo;
            ctl?.OnDatabaseServerChanged();
        }

        private void OnButtonRefreshClick(object sender, RoutedEventArgs e)
        {
            Refresh();
        }

        private void OnTimerTimeoutTick(object sender, EventArgs e)
        {
            // On timeout the pending request is abandoned, so Refresh becomes possible again. A
            // tick with no pending request does nothing.
            if (m_asyncResult != null)
            {
                m_asyncResult = null;
                IsRefreshing = false;
            }
        }

        private void OnDatabaseServersReceived(IAsyncResult ar)
        {
            var databaseServers = new List<string>();
            // The names are read only if a server is still set and the call reports completion.
            // Otherwise the list stays empty.
            if (Server != null && ar.IsCompleted)
            {
                try
                {
                    // Any exception from EndGetDatabaseServers is swallowed, which leaves an empty
                    // list that still clears the combo's items below.
                    var list = Server.EndGetDatabaseServers(ar);
                    if (list != null)
                    {
                        databaseServers.AddRange(list);
                    }
                }
                catch
                {
                    // Better not to care here because we're in a separate thread and error can crash the process
                }
            }

            // The list is sorted with the default string comparer before it leaves this thread.
            // For example, ["SQL2", "Alpha"] becomes ["Alpha", "SQL2"].
            databaseServers.Sort();

            var action = new Action(
                () =>
                {
                    m_asyncResult = null;
                    m_timer.Stop();
                    // The user's current text is captured before the items are cleared and
                    // restored afterwards, so an entry survives the list being refilled.
                    var databaseServer = m_combo.Text.Truncate(MaxDatabaseServerLength);
                    m_databaseServers.Clear();
                    foreach (var server in databaseServers)
                    {
                        m_databaseServers.Add(server);
                    }

                    m_combo.Text = databaseServer;
                    // DatabaseServer is set directly rather than through FireModified, so applying
                    // refresh results never raises Modified.
                    DatabaseServer = m_combo.Text;
                    IsRefreshing = false;
                });
            Dispatcher.BeginInvoke(action);
        }

        private void OnComboPreviewKeyUp(object sender, EventArgs e)
        {
            FireModified();
        }

        private void OnComboSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            FireModified();
        }

        #endregion
    }
}
