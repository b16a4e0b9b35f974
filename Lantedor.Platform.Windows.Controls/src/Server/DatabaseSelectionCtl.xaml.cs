/*
 * Backs a WPF user control for picking a database server and database instance, holding the
 * server, database name, user name, password and two flags as dependency properties. Initialize
 * must be called with a non-null server: it sets the default server, fills the server and instance
 * combos, and then works out the Azure flag from the server name. Later, the handlers push the
 * user name and password text into the instance combo through SetCredentials and Refresh, and each
 * change of the server name recomputes the Azure flag. When the Azure flag turns off, the stored
 * user name and password are cleared. Changes of the valid-name flag are passed on through
 * IsValidDatabaseNameChanged.
 */
using Lantedor.Data;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using System;
using System.Windows;
using System.Windows.Controls;

namespace Lantedor.Platform.Windows.Controls.Server
{
    /// <summary>
    /// Database selection control
    /// </summary>
    public partial class DatabaseSelectionCtl : UserControl, IDisposable
    {
        /// <summary>
        /// Holds the last password copied from m_textPassword by OnDatabasePasswordChanged. It
        /// starts as an empty string and is emptied again whenever IsAzure changes to false.
        /// </summary>
        public static readonly DependencyProperty DatabasePasswordProperty = DependencyProperty.Register("DatabasePassword",
                                                                                                         typeof(string),
                                                                                                         typeof(DatabaseSelectionCtl),
                                                                                                         new PropertyMetadata(string.Empty));

        public static readonly DependencyProperty DatabaseProperty = DependencyProperty.Register("Database",
                                                                                                 typeof(string),
                                                                                                 typeof(DatabaseSelectionCtl),
                                                                                                 new PropertyMetadata(string.Empty));

        public static readonly DependencyProperty DatabaseServerProperty = DependencyProperty.Register("DatabaseServer",
                                                                                                       typeof(string),
                                                                                                       typeof(DatabaseSelectionCtl),
                                                                                                       new PropertyMetadata(string.Empty));

        public static readonly DependencyProperty DatabaseUserNameProperty = DependencyProperty.Register("DatabaseUserName",
                                                                                                         typeof(string),
                                                                                                         typeof(DatabaseSelectionCtl),
                                                                                                         new PropertyMetadata(string.Empty));

        /// <summary>
        /// Its callback runs only when the value actually changes. So assigning false while the
        /// flag is already false (the default) clears no credentials.
        /// </summary>
        public static readonly DependencyProperty IsAzureProperty = DependencyProperty.Register("IsAzure",
                                                                                                typeof(bool),
                                                                                                typeof(DatabaseSelectionCtl),
                                                                                                new PropertyMetadata(false, OnIsAzurePropertyChanged));

        /// <summary>
        /// The callback turns each change of this flag into an IsValidDatabaseNameChanged event.
        /// Because the default is false, setting false first raises nothing, while setting true
        /// raises the event with true.
        /// </summary>
        public static readonly DependencyProperty IsValidDatabaseNameProperty = DependencyProperty.Register("IsValidDatabaseName",
                                                                                                            typeof(bool),
                                                                                                            typeof(DatabaseSelectionCtl),
                                                                                                            new PropertyMetadata(false, OnIsValidDatabaseNamePropertyChanged));

        /// <summary>
        /// Gets or sets the database name.
        /// </summary>
        /// <value>
        /// The database name.
        /// </value>
        public string Database
        {
            get { return (string)GetValue(DatabaseProperty); }
            set { SetValue(DatabaseProperty, value); }
        }

        /// <summary>
        /// Gets or sets the database password.
        /// </summary>
        /// <value>
        /// The database password.
        /// </value>
        public string DatabasePassword
        {
            get { return (string)GetValue(DatabasePasswordProperty); }
            set { SetValue(DatabasePasswordProperty, value); }
        }

        /// <summary>
        /// Gets or sets the name of the database server.
        /// </summary>
        /// <value>
        /// The name of the database server.
        /// </value>
        public string DatabaseServer
        {
            get { return (string)GetValue(DatabaseServerProperty); }
            set { SetValue(DatabaseServerProperty, value); }
        }

        /// <summary>
        /// Gets or sets the database user name.
        /// </summary>
        /// <value>
        /// The database user name.
        /// </value>
        public string DatabaseUserName
        {
            get { return (string)GetValue(DatabaseUserNameProperty); }
            set { SetValue(DatabaseUserNameProperty, value); }
        }

        /// <summary>
        /// Indicates if the current database server is an azure instance or not.
        /// </summary>
        public bool IsAzure
        {
            get { return (bool)GetValue(IsAzureProperty); }
            set { SetValue(IsAzureProperty, value); }
        }

        /// <summary>
        /// Indicated that only valid database name are entered
        /// </summary>
        public bool IsValidDatabaseName
        {
            get { return (bool)GetValue(IsValidDatabaseNameProperty); }
            set { SetValue(IsValidDatabaseNameProperty, value); }
        }

        /// <summary>
        /// Event raised when <see cref="IsValidDatabaseName"/> changed.
        /// </summary>
        public event Action<bool> IsValidDatabaseNameChanged;

        /// <summary>
        /// Init a new instance a <see cref="DatabaseSelectionCtl"></see>
        /// </summary>
        public DatabaseSelectionCtl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Releases any expensive resources we are using
        /// </summary>
        public void Dispose()
        {
            // Only the instance combo is disposed here.
            m_comboDatabaseInstance.Dispose();
        }

        private static void OnIsValidDatabaseNamePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The static callback receives the owner as a DependencyObject. The as-cast gives null
            // for any other type, and the null-conditional call then does nothing.
            var ctl = d as DatabaseSelectionCtl;
            ctl?.OnIsValidDatabaseNameChanged();
        }

        private void OnIsValidDatabaseNameChanged()
        {
            // Passes the new flag value to subscribers. With no subscribers the event is null and
            // nothing is raised.
            IsValidDatabaseNameChanged?.Invoke(IsValidDatabaseName);
        }

        private void OnDatabasePasswordChanged(object sender, RoutedEventArgs e)
        {
            // Skips the work when the stored password already matches the box, so a repeated
            // notification with an unchanged password does not refresh the instance combo again.
            if (DatabasePassword != m_textPassword.Password)
            {
                DatabasePassword = m_textPassword.Password;
                // The credentials come from both text boxes, not from the dependency properties,
                // so the user name sent is whatever m_textUserName shows at this moment.
                m_comboDatabaseInstance.SetCredentials(m_textUserName.Text, m_textPassword.Password);
                m_comboDatabaseInstance.Refresh();
            }
        }

        private void OnDatabaseServerModified(object sender, EventArgs e)
        {
            // Recomputed from the DatabaseServer property on each modification. The IsAzure setter
            // then runs OnIsAzurePropertyChanged only if the result differs from the current flag.
            IsAzure = TSqlDatabaseHelper.IsAzure(DatabaseServer);
        }

        private void OnDatabaseUserNameChanged(object sender, RoutedEventArgs e)
        {
            // Unlike the password handler, there is no equality check here, so every user name
            // change resends both credentials and refreshes the instance combo.
            m_comboDatabaseInstance.SetCredentials(m_textUserName.Text, m_textPassword.Password);
            m_comboDatabaseInstance.Refresh();
        }

        private static void OnIsAzurePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as DatabaseSelectionCtl)?.OnIsAzurePropertyChanged(e);
        }

        private void OnIsAzurePropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            // Only the change to false does any work: it empties the stored user name and
            // password. A change to true leaves them as they are.
            if (!IsAzure)
            {
                DatabasePassword = string.Empty;
                DatabaseUserName = string.Empty;
                // Resends the text box values to the instance combo without calling Refresh,
                // unlike the user name and password handlers.
                m_comboDatabaseInstance.SetCredentials(m_textUserName.Text, m_textPassword.Password);
            }
        }

        /// <summary>
        /// A null server throws ArgumentNullException before any state is touched. DatabaseServer
        /// is assigned first so that the Azure check at the end uses the server's default. If that
        /// default is not Azure, the flag stays at false and no credentials are cleared.
        /// </summary>
        public void Initialize(IBOServer server, DatabaseTypes databaseType)
        {
            if (server == null)
            {
                throw new ArgumentNullException("server");
            }

            // Set the default database server to the local server
            DatabaseServer = server.DefaultDatabaseServer;

            // Fill the database server combo
            m_comboDatabaseServer.Initialize(server);

            // Fill the database instance combo
            m_comboDatabaseInstance.Initialize(server, databaseType, null, null);

            // Check if we are using an azure db
            IsAzure = TSqlDatabaseHelper.IsAzure(DatabaseServer);
        }
    }
}
