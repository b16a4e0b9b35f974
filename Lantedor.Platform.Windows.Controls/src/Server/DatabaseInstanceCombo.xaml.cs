using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using Lantedor.Data;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Windows.Data.Converters;

namespace Lantedor.Platform.Windows.Controls.Server
{
    #region Converter

    /// <summary>
    /// This is specific converter to the DatabaseInstanceCombo. Its purpose is to return the color of the text in the case
    /// where it should be red i.e. the selected database instance does not exists.
    /// </summary>
    internal sealed class DatabaseInstanceInfoToColorConverter : OneWayMultiValueConverter
    {
        #region Methods (1 public)

        /// <summary>
        /// Returns the brush the the color of the text
        /// </summary>
        /// <returns>Returns the brush the the color of the text</returns>
        public override object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Returns the supplied brush only when exactly two values arrive, a Brush and a true
            // bool.
            if (values.Length == 2 && values[0] is Brush && values[1] is bool)
            {
                Brush brush = values[0] as Brush;
                bool validServer = (bool)values[1];
                if (validServer)
                {
                    return brush;
                }
            }

            // Any other input, including a false flag, unset binding values or wrong types, gives
            // dark red text.
            return new SolidColorBrush(Colors.DarkRed);
        }

        #endregion
    }

    #endregion

    /// <summary>
    /// A browser that lists databases using a SQL instance.
    /// </summary>
    public partial class DatabaseInstanceCombo : IDisposable
    {
        #region Fields (7)

        private readonly ObservableCollection<string> m_databases = new ObservableCollection<string>();
        private readonly DispatcherTimer m_timer = new DispatcherTimer();
        private IAsyncResult m_asyncResult;
        private IBOServer m_boServer;
        private bool m_isInitialization;
        private string m_password;
        private string m_user;

        #endregion

        #region Events (1)

        /// <summary>
        /// Occurs when the value of the database in the combo box has been modified
        /// </summary>
        public event EventHandler Modified;

        #endregion

        #region Constructors (1)

        /// <summary>
        /// Initializes a new instance of the <see cref="DatabaseInstanceCombo"/> class.
        /// </summary>
        public DatabaseInstanceCombo()
        {
            InitializeComponent();
            // Tick only handles the timeout of a pending request. It is removed again in Dispose.
            m_timer.Tick += OnTimerTimeoutTick;
            // Sets a first interval from the default Timeout. Refresh sets it again before each
            // request.
            m_timer.Interval = Timeout;
        }

        #endregion

        #region Properties (11)

        /// <summary>
        /// DependencyProperty for <see cref="ComboBackground"/>.
        /// </summary>
        public static readonly DependencyProperty ComboBackgroundProperty =
            DependencyProperty.Register("ComboBackground", typeof(Brush), typeof(DatabaseInstanceCombo),
                                        new PropertyMetadata(Brushes.Black));

        /// <summary>
        /// DependencyProperty for <see cref="Database"/>.
        /// </summary>
        public static readonly DependencyProperty DatabaseProperty =
            DependencyProperty.Register("Database", typeof(string), typeof(DatabaseInstanceCombo),
                                        new PropertyMetadata(string.Empty, OnPropertyDatabaseChanged));

        /// <summary>
        /// DependencyProperty for <see cref="DatabaseServer"/>.
        /// </summary>
        public static readonly DependencyProperty DatabaseServerProperty =
            DependencyProperty.Register("DatabaseServer", typeof(string), typeof(DatabaseInstanceCombo),
                                        new PropertyMetadata(OnPropertyDatabaseServerChanged));

        /// <summary>
        /// DependencyProperty for <see cref="DatabaseType"/>.
        /// </summary>
        public static readonly DependencyProperty DatabaseTypeProperty =
            DependencyProperty.Register("DatabaseType", typeof(DatabaseTypes), typeof(DatabaseInstanceCombo),
                                        new PropertyMetadata(OnPropertyDatabaseTypeChanged));

        /// <summary>
        /// DependencyProperty for <see cref="IsEditable"/>
        /// </summary>
        public static readonly DependencyProperty IsEditableProperty =
            DependencyProperty.Register("IsEditable", typeof(bool), typeof(DatabaseInstanceCombo),
                                        new PropertyMetadata(true));

        /// <summary>
        /// Read-only key, so only this control can set IsRefreshing while bindings can still read
        /// it.
        /// </summary>
        private static readonly DependencyPropertyKey IsRefreshingPropertyKey =
            DependencyProperty.RegisterReadOnly("IsRefreshing", typeof(bool), typeof(DatabaseInstanceCombo),
                                                new PropertyMetadata(false));

        /// <summary>
        /// DependencyProperty for <see cref="IsValidDatabaseName"/>
        /// </summary>
        public static readonly DependencyProperty IsValidDatabaseNameProperty =
            DependencyProperty.Register("IsValidDatabaseName", typeof(bool), typeof(DatabaseInstanceCombo),
                                        new UIPropertyMetadata(true));

        /// <summary>
        /// DependencyProperty for <see cref="IsValidServer"/>
        /// </summary>
        public static readonly DependencyProperty IsValidServerProperty =
            DependencyProperty.Register("IsValidServer", typeof(bool), typeof(DatabaseInstanceCombo),
                                        new PropertyMetadata(false));

        /// <summary>
        /// DependencyProperty for <see cref="Timeout"/>.
        /// </summary>
        public static readonly DependencyProperty TimeoutProperty =
            DependencyProperty.Register("Timeout", typeof(TimeSpan), typeof(DatabaseInstanceCombo),
                                        new PropertyMetadata(TimeSpan.FromSeconds(15)));

        /// <summary>
        /// Gets or sets the combo background.
        /// </summary>
        public Brush ComboBackground
        {
            get { return (Brush)GetValue(ComboBackgroundProperty); }
            set { SetValue(ComboBackgroundProperty, value); }
        }

        /// <summary>
        /// Gets or sets the name of the database.
        /// </summary>
        /// <value>The name of the database.</value>
        public string Database
        {
            get { return (string)GetValue(DatabaseProperty); }
            set { SetValue(DatabaseProperty, value); }
        }

        /// <summary>
        /// Gets the databases detected in the current server.
        /// </summary>
        public ObservableCollection<string> Databases
        {
            get
            {
                return m_databases;
            }
        }

        /// <summary>
        /// Gets or sets the database server.
        /// </summary>
        /// <value>The database server.</value>
        public string DatabaseServer
        {
            get { return (string)GetValue(DatabaseServerProperty); }
            set { SetValue(DatabaseServerProperty, value); }
        }

        /// <summary>
        /// Gets or sets the type of databases to get.
        /// </summary>
        /// <value>
        /// The type of databases to get.
        /// </value>
        public DatabaseTypes DatabaseType
        {
            get { return (DatabaseTypes)GetValue(DatabaseTypeProperty); }
            set { SetValue(DatabaseTypeProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is editable.
        /// </summary>
        /// <value><c>true</c> if this instance is editable; otherwise, <c>false</c>.</value>
        public bool IsEditable
        {
            get { return (bool)GetValue(IsEditableProperty); }
            set { SetValue(IsEditableProperty, value); }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is refreshing.
        /// </summary>
        /// <value><c>true</c> if this instance is refreshing; otherwise, <c>false</c>.</value>
        public bool IsRefreshing
        {
            get { return (bool)GetValue(IsRefreshingPropertyKey.DependencyProperty); }
            private set { SetValue(IsRefreshingPropertyKey, value); }
        }

        /// <summary>
        /// Gets or sets if the current database name is valid or not.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is valid database name; otherwise, <c>false</c>.
        /// </value>
        public bool IsValidDatabaseName
        {
            get { return (bool)GetValue(IsValidDatabaseNameProperty); }
            set { SetValue(IsValidDatabaseNameProperty, value); }
        }

        /// <summary>
        /// Gets if the current server instance is valid or not.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is valid server; otherwise, <c>false</c>.
        /// </value>
        public bool IsValidServer
        {
            get { return (bool)GetValue(IsValidServerProperty); }
            private set { SetValue(IsValidServerProperty, value); }
        }

        /// <summary>
        /// Gets the server.
        /// </summary>
        /// <value>
        /// The server.
        /// </value>
        /// <remarks>
        /// The server needs to be specified via the method <see cref="Initialize"/>
        /// </remarks>
        public IBOServer Server
        {
            get
            {
                return m_boServer;
            }

            // Kept private so the server can only be supplied through Initialize, which also sets
            // the credentials and starts a refresh.
            private set
            {
                m_boServer = value;
                // IsValidServer always mirrors whether a server object is set.
                IsValidServer = m_boServer != null;
            }
        }

        /// <summary>
        /// Gets or sets the request timeout.
        /// </summary>
        /// <value>The request timeout.</value>
        /// <remarks>
        /// If the timeout expires without any reply from the server, the combo will stop its refreshing
        /// </remarks>
        public TimeSpan Timeout
        {
            get { return (TimeSpan)GetValue(TimeoutProperty); }
            set { SetValue(TimeoutProperty, value); }
        }

        #endregion

        #region Methods (18)

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        public void Dispose()
        {
            // Stops the timer and removes the handler. A request still pending is not cancelled
            // and can still post its result.
            m_timer.Stop();
            m_timer.Tick -= OnTimerTimeoutTick;
        }

        /// <summary>
        /// Called when [database changed].
        /// </summary>
        private void OnDatabaseChanged()
        {
            m_combo.Text = Database;
        }

        /// <summary>
        /// Called when database instances are received from the remote server.
        /// </summary>
        /// <param name="ar">The ar.</param>
        private void OnDatabaseInstancesReceived(IAsyncResult ar)
        {
            List<string> databases = new List<string>();

            // Runs on the thread that completes the request, not the UI thread, so it only builds
            // a local list here and hands all UI and dependency property work to the dispatcher
            // below.
            if (Server != null && ar.IsCompleted)
            {
                // Any failure while ending the call is swallowed, so an unreachable instance or a
                // rejected login shows as an empty list rather than an error.
                try
                {
                    IEnumerable<string> list = Server.EndGetDatabases(ar);
                    if (list != null)
                    {
                        databases.AddRange(list);
                    }
                }
                catch
                {
                }
            }

            // Sorting here, off the UI thread, keeps the dispatcher work to clearing and refilling
            // the bound collection.
            databases.Sort();

            Action doneEvent = () =>
                               {
                                   m_asyncResult = null;
                                   m_timer.Stop();

                                   // Backup the current content and restore it after the refresh.
                                   // When set by user, it will be seen as modified = true.
                                   string newText = m_combo.Text;

                                   // Clearing the bound collection can clear or change the combo
                                   // text, so the text was saved first and is put back after the
                                   // refill.
                                   m_databases.Clear();

                                   foreach (var d in databases)
                                   {
                                       m_databases.Add(d);
                                   }

                                   m_combo.Text = newText;

                                   // update the refreshing field that indicates there is still a request going
                                   IsRefreshing = false;

                                   // Fires an update of the database source
                                   Database = Database;
                               };

            // The timer stop, the collection refill and the IsRefreshing reset must run on the UI
            // thread because they touch the dispatcher timer, the bound collection and dependency
            // properties.
            Dispatcher.BeginInvoke(doneEvent);
        }


        /// <summary>
        /// Called when [database server changed].
        /// </summary>
        private void OnDatabaseServerChanged()
        {
            // A server change starts a request only if none is pending. Otherwise it is ignored
            // until the current one finishes or times out.
            Refresh();
        }

        /// <summary>
        /// Called when [database type changed].
        /// </summary>
        private void OnDatabaseTypeChanged()
        {
            Refresh();
        }

        /// <summary>
        /// Called when [timer timeout tick].
        /// </summary>
        private void OnTimerTimeoutTick(object sender, EventArgs e)
        {
            // A timeout only frees the guard in Refresh so that a new request can start. It does
            // not cancel the pending call, and a late reply still reaches
            // OnDatabaseInstancesReceived and refills the list.
            if (m_asyncResult != null)
            {
                m_asyncResult = null;
                IsRefreshing = false;
            }
        }

        /// <summary>
        /// Called when ComboBox is finished loading
        /// </summary>
        /// <param name="sender">ComboBox to validate</param>
        /// <param name="e">The event data.</param>
        private void OnComboBoxLoaded(object sender, RoutedEventArgs e)
        {
            var item = sender as ComboBox;

            if (item != null)
            {
                // The editable text box exists only in the template of an editable combo, so the
                // lookup may find nothing and then no limit is applied.
                if (item.Template?.FindName("PART_EditableTextBox", item) is TextBox textBox)
                {
                    // Caps how many characters the user can type into the editable box at 95.
                    textBox.MaxLength = 95;
                }
            }
        }

        /// <summary>
        /// Called when '<see cref="System.Windows.Input.KeyEventArgs"/>' is used on the combo box
        /// </summary>
        /// <param name="sender">'<see cref="System.Windows.Controls.ComboBox"/>' where event has occured</param>
        /// <param name="e">'<see cref="System.Windows.Input.KeyEventArgs"/>' used for event</param>
        private void OnComboPreviewKeyUp(object sender, EventArgs e)
        {
            // Every key release goes through FireModified, which filters out presses that did not
            // change the text.
            FireModified();
        }

        /// <summary>
        /// Called when '<see cref="System.Windows.Controls.SelectionChangedEventArgs"/>' is used for selection change
        /// </summary>
        /// <param name="sender">'<see cref="System.Windows.Controls.ComboBox"/> used for selection change</param>
        /// <param name="e">'<see cref="System.Windows.Controls.SelectionChangedEventArgs"/>' used for event</param>
        private void OnComboSelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            FireModified();
        }

        /// <summary>
        /// Cancels this instance.
        /// </summary>
        public void Cancel()
        {
            // Only forgets the pending request. A reply that arrives later still refills the list,
            // because the completion callback does not check this field.
            m_asyncResult = null;
            m_timer.Stop();
            IsRefreshing = false;
        }

        /// <summary>
        /// Initializes the specified server.
        /// </summary>
        /// <param name="server">The server.</param>
        /// <param name="databaseType">Type of the database.</param>
        /// <param name="user">The user.</param>
        /// <param name="password">The password.</param>
        /// <exception cref="System.ArgumentNullException">server</exception>
        public void Initialize(IBOServer server, DatabaseTypes databaseType, string user, string password)
        {
            if (server == null)
            {
                throw new ArgumentNullException("server");
            }

            // While this flag is set, FireModified does nothing, so setting the server,
            // credentials and type here never raises Modified.
            m_isInitialization = true;
            try
            {
                // Setting Server also sets IsValidServer, which the text color converter reads.
                Server = server;
                SetCredentials(user, password);
                // Setting DatabaseType can itself call Refresh through its change callback. The
                // explicit Refresh afterwards then returns at once if that request is already
                // pending, and covers the case where the type did not change.
                DatabaseType = databaseType;

                Refresh();
            }
            finally
            {
                // The flag is reset even if Refresh throws, otherwise Modified would stay silenced
                // for good.
                m_isInitialization = false;
            }
        }

        /// <summary>
        /// Refreshes the list of databases.
        /// </summary>
        public void Refresh()
        {
            // Only one request may be in flight. Both flags are checked because a timeout or
            // Cancel clears them while the earlier call may still be outstanding.
            if (IsRefreshing || m_asyncResult != null)
            {
                return;
            }

            // Without a server object or an instance name there is nothing to query, so the
            // previous list is dropped instead of being left showing databases of another
            // instance.
            if (Server != null && !string.IsNullOrWhiteSpace(DatabaseServer))
            {
                // The interval is read again on every refresh, so a Timeout changed after
                // construction takes effect on the next request.
                m_timer.Interval = Timeout;
                m_timer.Start();
                // The timer is started before the call, so a reply that comes back at once still
                // finds a running timer to stop. With the 15 second default, IsRefreshing falls
                // back to false after 15 s if no reply has arrived.
                m_asyncResult = Server.BeginGetDatabases(DatabaseServer, m_user, m_password, DatabaseType,
                                                         OnDatabaseInstancesReceived, null);
                IsRefreshing = true;
            }
            else
            {
                m_databases.Clear();
            }
        }

        /// <summary>
        /// Sets the credentials.
        /// </summary>
        /// <param name="user">The user.</param>
        /// <param name="password">The password.</param>
        public void SetCredentials(string user, string password)
        {
            // Stored for the next Refresh only. Changing credentials does not start a new request.
            m_user = user;
            m_password = password;
        }

        /// <summary>
        /// Executes <see cref="EventHandler{TEventArgs}"/> for <see cref="Modified"/>
        /// </summary>
        private void FireModified()
        {
            // Key presses and selection changes during Initialize are not user edits.
            if (m_isInitialization)
            {
                return;
            }

            // Posting at Loaded priority lets the ComboBox finish updating its Text after a
            // selection change or key press before the text is read.
            Dispatcher.BeginInvoke(() =>
                                   {
                                       // Modified is raised only when the text really differs from
                                       // Database, so repeated key-ups with no change raise
                                       // nothing.
                                       if (Database != m_combo.Text)
                                       {
                                           Database = m_combo.Text;
                                           if (Modified != null)
                                           {
                                               Modified(this, EventArgs.Empty);
                                           }
                                       }
                                   }, DispatcherPriority.Loaded);
        }

        /// <summary>
        /// Called when the <see cref="DatabaseProperty"/> has changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
        private static void OnPropertyDatabaseChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var combo = sender as DatabaseInstanceCombo;

            if (combo != null)
            {
                string text = e.NewValue as string;
                // An empty or null name counts as valid. Only a non-empty name that fails the
                // T-SQL legality check sets IsValidDatabaseName to false.
                if (!string.IsNullOrEmpty(text) && !TSqlDatabaseHelper.IsDatabaseNameLegal(text))
                {
                    combo.IsValidDatabaseName = false;
                }
                else
                {
                    combo.IsValidDatabaseName = true;
                }

                // Pushes the new value into the combo text, so setting Database from outside also
                // updates what the user sees.
                combo.OnDatabaseChanged();
            }
        }

        /// <summary>
        /// Called when the <see cref="DatabaseServerProperty"/> has changed.
        /// </summary>
        /// <param name="d">The dependency object.</param>
        /// <param name="e">The <see cref="System.Windows.DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
        private static void OnPropertyDatabaseServerChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var combo = d as DatabaseInstanceCombo;
            if (combo != null)
                combo.OnDatabaseServerChanged();
        }

        /// <summary>
        /// Called when [property database type changed].
        /// </summary>
        /// <param name="d">The d.</param>
        /// <param name="e">The e.</param>
        private static void OnPropertyDatabaseTypeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var combo = d as DatabaseInstanceCombo;
            if (combo != null)
                combo.OnDatabaseTypeChanged();
        }

        private void OnButtonRefreshClick(object sender, RoutedEventArgs e)
        {
            Refresh();
        }

        #endregion
    }
}
