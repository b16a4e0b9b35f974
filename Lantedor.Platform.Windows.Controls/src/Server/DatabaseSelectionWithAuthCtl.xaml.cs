/*
 * Backs a WPF user control for choosing a database server and instance together with an
 * authentication mode, holding the server, database, user name, password and three flags as
 * dependency properties. Initialize must be called with a non-null server: it sets the default
 * server, fills both combos and selects the first authentication item. It then runs the
 * server-modified logic, which works out the Azure flag and may switch the selection to the second
 * item. Selecting the first item means Windows authentication and clears the credentials; the
 * second item keeps the typed user name. User name and password edits are pushed into the instance
 * combo through SetCredentials and Refresh, and changes of the valid-name flag are passed on
 * through IsValidDatabaseNameChanged.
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
    /// Database selection control that includes authentication controls
    /// </summary>
    public partial class DatabaseSelectionWithAuthCtl : UserControl, IDisposable
    {
        /// <summary>
        /// Registered read-only with a private key, so the dependency system accepts new values
        /// only through this key, and the getter reads through the key's DependencyProperty. The
        /// value is set from the server name in OnDatabaseServerModified.
        /// </summary>
        private static readonly DependencyPropertyKey IsAzureDatabaseProperty = DependencyProperty.RegisterReadOnly("IsAzureDatabase",
                                                                                                                    typeof(bool),
                                                                                                                    typeof(DatabaseSelectionWithAuthCtl),
                                                                                                                    new PropertyMetadata(false));

        /// <summary>
        /// Holds the last password copied from m_textPassword by OnDatabasePasswordChanged. It is
        /// emptied when Windows authentication is selected.
        /// </summary>
        public static readonly DependencyProperty DatabasePasswordProperty = DependencyProperty.Register("DatabasePassword",
                                                                                                         typeof(string),
                                                                                                         typeof(DatabaseSelectionWithAuthCtl),
                                                                                                         new PropertyMetadata(string.Empty));

        public static readonly DependencyProperty DatabaseProperty = DependencyProperty.Register("Database",
                                                                                                 typeof(string),
                                                                                                 typeof(DatabaseSelectionWithAuthCtl),
                                                                                                 new PropertyMetadata(string.Empty));

        public static readonly DependencyProperty DatabaseServerProperty = DependencyProperty.Register("DatabaseServer",
                                                                                                       typeof(string),
                                                                                                       typeof(DatabaseSelectionWithAuthCtl),
                                                                                                       new PropertyMetadata(string.Empty));

        public static readonly DependencyProperty DatabaseUserNameProperty = DependencyProperty.Register("DatabaseUserName",
                                                                                                         typeof(string),
                                                                                                         typeof(DatabaseSelectionWithAuthCtl),
                                                                                                         new PropertyMetadata(string.Empty));

        /// <summary>
        /// The callback turns each change of this flag into an IsValidDatabaseNameChanged event.
        /// The default is false, so the first event comes when the flag becomes true.
        /// </summary>
        public static readonly DependencyProperty IsValidDatabaseNameProperty = DependencyProperty.Register("IsValidDatabaseName",
                                                                                                            typeof(bool),
                                                                                                            typeof(DatabaseSelectionWithAuthCtl),
                                                                                                            new PropertyMetadata(false, OnIsValidDatabaseNamePropertyChanged));

        /// <summary>
        /// Registered without metadata, so it defaults to false. OnAuthenticationModeChanged keeps
        /// it in step with the authentication combo.
        /// </summary>
        public static readonly DependencyProperty IsWindowsAuthenticationProperty = DependencyProperty.Register("IsWindowsAuthentication",
                                                                                                                typeof(bool),
                                                                                                                typeof(DatabaseSelectionWithAuthCtl));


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
        /// Indicated that only valid database name are entered
        /// </summary>
        public bool IsValidDatabaseName
        {
            get { return (bool)GetValue(IsValidDatabaseNameProperty); }
            set { SetValue(IsValidDatabaseNameProperty, value); }
        }

        /// <summary>
        /// Indicates if windows authentication is currently chosen
        /// </summary>
        public bool IsWindowsAuthentication
        {
            get { return (bool)GetValue(IsWindowsAuthenticationProperty); }
            set { SetValue(IsWindowsAuthenticationProperty, value); }
        }

        /// <summary>
        /// Retrieves if the database is Azure or Not.
        /// </summary>
        public bool IsAzureDatabase
        {
            get { return (bool)GetValue(IsAzureDatabaseProperty.DependencyProperty); }
            set { SetValue(IsAzureDatabaseProperty, value); }
        }

        /// <summary>
        /// Event raised when <see cref="IsValidDatabaseName"/> changed.
        /// </summary>
        public event Action<bool> IsValidDatabaseNameChanged;

        /// <summary>
        /// Initializes a new instance of the <see cref="DatabaseSelectionWithAuthCtl"/> class.
        /// </summary>
        public DatabaseSelectionWithAuthCtl()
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
            // The as-cast gives null for any other owner type, and the null-conditional call then
            // does nothing.
            var ctl = d as DatabaseSelectionWithAuthCtl;
            ctl?.OnIsValidDatabaseNameChanged();
        }
        private void OnIsValidDatabaseNameChanged()
        {
            // Passes the new flag value to subscribers. Nothing is raised when there are no
            // subscribers.
            IsValidDatabaseNameChanged?.Invoke(IsValidDatabaseName);
        }

        private void OnDatabasePasswordChanged(object sender, RoutedEventArgs e)
        {
            // Skips SetCredentials and Refresh when the stored password already matches the box,
            // so a repeated notification does not refresh the combo again.
            if (DatabasePassword != m_textPassword.Password)
            {
                DatabasePassword = m_textPassword.Password;
                // The user name comes from m_textUserName, not from DatabaseUserName.
                m_comboDatabaseInstance.SetCredentials(m_textUserName.Text, m_textPassword.Password);
                m_comboDatabaseInstance.Refresh();
            }
        }

        private void OnDatabaseServerModified(object sender, EventArgs e)
        {
            // Azure is decided from the server name alone, and the authentication choice below
            // depends on it.
            IsAzureDatabase = TSqlDatabaseHelper.IsAzure(DatabaseServer);

            // Items[0] is treated as Windows authentication and Items[1] as the other mode. For
            // example, an empty user name on a non-Azure server gives Items[0]. An Azure server
            // gives Items[1] even with no user name, and a typed user name on any server also
            // gives Items[1].
            if (string.IsNullOrEmpty(m_textUserName.Text) && !IsAzureDatabase)
            {
                m_authenticationTypeComboBox.SelectedItem = m_authenticationTypeComboBox.Items[0];
            }
            else
            {
                m_authenticationTypeComboBox.SelectedItem = m_authenticationTypeComboBox.Items[1];
            }
        }

        private void OnDatabaseUserNameChanged(object sender, RoutedEventArgs e)
        {
            // There is no equality check here, so every user name change resends both credentials
            // and refreshes the instance combo.
            m_comboDatabaseInstance.SetCredentials(m_textUserName.Text, m_textPassword.Password);
            m_comboDatabaseInstance.Refresh();
        }

        private void OnAuthenticationModeChanged(object sender, SelectionChangedEventArgs e)
        {
            // Items[0] means Windows authentication; any other selection counts as the other mode.
            if (m_authenticationTypeComboBox.SelectedItem.Equals(m_authenticationTypeComboBox.Items[0]))
            {
                IsWindowsAuthentication = true;

                // Both the stored properties and the text boxes are emptied before SetCredentials,
                // so the instance combo receives empty strings and is refreshed with them.
                DatabaseUserName = string.Empty;
                DatabasePassword = string.Empty;

                m_textUserName.Text = string.Empty;
                m_textPassword.Password = string.Empty;

                m_comboDatabaseInstance.SetCredentials(m_textUserName.Text, m_textPassword.Password);
                m_comboDatabaseInstance.Refresh();
            }
            else
            {
                IsWindowsAuthentication = false;

                // Credentials are sent only when a user name is present, and there is no Refresh
                // in this branch. With an empty user name nothing is sent to the instance combo.
                if (!string.IsNullOrEmpty(m_textUserName.Text))
                {
                    m_comboDatabaseInstance.SetCredentials(m_textUserName.Text, m_textPassword.Password);
                }
            }
        }

        /// <summary>
        /// A null server throws ArgumentNullException before any state changes. The first
        /// authentication item is chosen before OnDatabaseServerModified runs, and that method then
        /// moves the selection to the second item for an Azure server or for a user name that is
        /// already typed.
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

            // Use Windows authentication by default
            m_authenticationTypeComboBox.SelectedItem = m_authenticationTypeComboBox.Items[0];

            // Update the Azure check and the authentication mode
            OnDatabaseServerModified(this, EventArgs.Empty);
        }
    }
}
