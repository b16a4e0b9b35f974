using Lantedor.Collections.Generic;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Windows.Controls.CustomWindow;

using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace Lantedor.Platform.Windows.Controls.Endpoints
{
    /// <summary>
    /// Interaction logic for EndpointDialog.xaml
    /// </summary>
    public sealed partial class EndpointDialog : CustomWindow
    {
        #region Is Valid
        /// <summary>
        /// Backing store for the <see cref="IsValid"/> property
        /// </summary>
        public static readonly DependencyProperty IsValidProperty = DependencyProperty.Register(nameof(IsValid),
                                                                                                typeof(bool),
                                                                                                typeof(EndpointDialog),
                                                                                                new PropertyMetadata(false));

        /// <summary>
        /// Gets or sets a value indicating whether or not the value have valid input.
        /// </summary>
        public bool IsValid
        {
            get
            {
                return (bool)GetValue(IsValidProperty);
            }
            set
            {
                SetValue(IsValidProperty, value);
            }
        }
        #endregion

        #region Members
        private readonly IDatastoreProxy m_proxy;
        #endregion

        #region Properties
        /// <summary>
        /// Gets the <see cref="EndpointItem"/> associated to the dialog
        /// </summary>
        public EndpointItem EndpointItem { get; }
        #endregion

        #region Construction
        /// <summary>
        /// Initializes a new instance of the <see cref="EndpointDialog"/> class.
        /// </summary>
        public EndpointDialog(IDatastoreProxy proxy, EndpointItem endpointItem)
        {
            // The proxy must be non-null before any selection handler runs, since every handler
            // dereferences it without a check.
            m_proxy = proxy;
            // Assigned before InitializeComponent so the ElementName bindings to EndpointItem find
            // a value when the XAML loads; the item must not be null because the URL handler
            // writes to it directly.
            EndpointItem = endpointItem;
            InitializeComponent();
        }
        #endregion

        #region Handlers
        private void OnButtonActionClick(object sender, System.Windows.RoutedEventArgs e)
        {
            ExecuteAction();
        }

        private void ExecuteAction()
        {
            // Setting DialogResult only works on a window shown with ShowDialog; it also closes
            // the window, so the Close call that follows is a second request.
            DialogResult = true;
            Close();
        }

        private void OnUrlChanged(object sender, TextChangedEventArgs e)
        {
            // The TextBox binding already pushes the text on every change, so this write is
            // usually a no-op; it still guarantees URL, and with it IsInvalidURL, matches the box
            // before the check below.
            EndpointItem.URL = URlTextBox.Text;
            if (EndpointItem.IsInvalidURL)
            {
                // The error text is only set here, never cleared; it is reset only when the item
                // enters edit mode.
                EndpointItem.Error = Sentinel.Resources.TLanguage.GetString(17304);
            }
            VerifyValidity();
        }

        private void OnRoleSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!(sender is ComboBox comboBox))
            {
                return;
            }

            // Built locally first so the Servers list is swapped only after the role is confirmed
            // to exist.
            var serverDictionary = new Dictionary<Guid, string>();
            // The cast assumes SelectedValue holds a Guid; it throws if the selection is ever
            // cleared to null.
            var role = m_proxy.EntityManager.GetEntity<IBORole>((Guid)comboBox.SelectedValue);
            if (role == null)
            {
                return;
            }
            foreach (Guid id in role.RoleServers.Keys)
            {
                var server = m_proxy.EntityManager.GetEntity<IBOServer>(id);
                if (server != null)
                {
                    // Servers the entity manager cannot resolve are skipped, so the list can be
                    // shorter than the role's server count or empty.
                    serverDictionary.Add(id, server.Name);
                }
            }
            EndpointItem.Role = role.EntityGuid;
            // Clearing the server list can raise the server combo's SelectionChanged; that handler
            // returns early when the combo has no items, so Server is reset here, while the list is
            // empty, and a server must be picked again for the new role.
            EndpointItem.Servers.Clear();
            EndpointItem.Server = Guid.Empty;
            EndpointItem.Servers.AddRange(serverDictionary);
            VerifyValidity();
        }

        private void OnServerSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // HasItems guards the moment the server list has just been cleared, when SelectedValue
            // is no longer a server key.
            if (!(sender is ComboBox comboBox) || !comboBox.HasItems)
            {
                return;
            }

            var server = m_proxy.EntityManager.GetEntity<IBOServer>((Guid)comboBox.SelectedValue);
            if (server == null)
            {
                return;
            }
            EndpointItem.Server = server.EntityGuid;
            VerifyValidity();
        }
        #endregion

        #region Private methods

        /// <summary>
        /// Confirmation requires an https absolute URL plus a non-empty role and server; the
        /// description is never checked.
        /// </summary>
        private void VerifyValidity()
        {
            IsValid = !EndpointItem.IsInvalidURL && EndpointItem.Role != Guid.Empty && EndpointItem.Server != Guid.Empty;
        }
        #endregion

    }
}
