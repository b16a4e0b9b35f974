using Lantedor.Collections.Generic;
using Lantedor.Diagnostics.Logging;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Platform.Interfaces.DatastoreProxy.Entities;
using Lantedor.Platform.Windows.Controls.Dialogs;
using Lantedor.Platform.Windows.Controls.Endpoints.CustomEventArgs;
using Lantedor.Platform.Windows.Controls.Endpoints.Interfaces;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Themes;
using Lantedor.Windows.Controls;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace Lantedor.Platform.Windows.Controls.Endpoints
{
    /// <summary>
    /// Interaction logic for SSOEndpointsList.xaml
    /// </summary>
    public partial class SSOEndpointsList : UserControl, IDisposable
    {
        /// <summary>
        /// Command to copy to clipboard
        /// </summary>
        public static readonly RoutedUICommand CopyToClipboardCommand = new RoutedUICommand("Copy to clipboard", "CopyToClipboard", typeof(SSOEndpointsList));

        /// <summary>
        /// Command to download from the endpoint
        /// </summary>
        public static readonly RoutedUICommand DownloadFromEndpointCommand = new RoutedUICommand("Download from endpoint", "DownloadEndpoint", typeof(SSOEndpointsList));

        /// <summary>
        /// events when requesting a download from the controller
        /// </summary>
        public EventHandlerTask<EndpointDownload> DownloadRequestedAsync;

        /// <summary>
        /// Event fired on endpoints changed
        /// </summary>
        public event EventHandler EndpointsChanged;

        /// <summary>
        /// Dependency property for <see cref="IsDownloadSupported"/>
        /// </summary>
        public static readonly DependencyProperty IsDownloadSupportedProperty = DependencyProperty.Register(nameof(IsDownloadSupported), typeof(bool), typeof(SSOEndpointsList), new PropertyMetadata(false));

        /// <summary>
        /// Dependency property for <see cref="CanCopyToClipBoard"/>
        /// </summary>
        public static readonly DependencyProperty CanCopyToClipBoardProperty = DependencyProperty.Register(nameof(CanCopyToClipBoard), typeof(bool), typeof(SSOEndpointsList), new PropertyMetadata(false));

        /// <summary>
        /// Dependency property for <see cref="CanDownloadFromEndpoint"/>
        /// </summary>
        public static readonly DependencyProperty CanDownloadFromEndpointProperty = DependencyProperty.Register(nameof(CanDownloadFromEndpoint), typeof(bool), typeof(SSOEndpointsList), new PropertyMetadata(false));

        /// <summary>
        /// Dependency property for <see cref="IsCopyToClipboardSupported"/>
        /// </summary>
        public static readonly DependencyProperty IsCopyToClipboardSupportedProperty = DependencyProperty.Register(nameof(IsCopyToClipboardSupported), typeof(bool), typeof(SSOEndpointsList), new PropertyMetadata(false));

        /// <summary>
        /// Dependency property for <see cref="SearchFilter"/>.
        /// </summary>
        public static readonly DependencyProperty SearchFilterProperty = DependencyProperty.Register(nameof(SearchFilter), typeof(string), typeof(SSOEndpointsList), new PropertyMetadata(""));

        /// <summary>
        /// Dependency property for <see cref="IsAddSupported"/>
        /// </summary>
        public static readonly DependencyProperty IsAddSupportedProperty = DependencyProperty.Register(nameof(IsAddSupported), typeof(bool), typeof(SSOEndpointsList), new PropertyMetadata(false));

        /// <summary>
        /// Dependency property for <see cref="IsDeleteSupported"/>
        /// </summary>
        public static readonly DependencyProperty IsDeleteSupportedProperty = DependencyProperty.Register(nameof(IsDeleteSupported), typeof(bool), typeof(SSOEndpointsList), new PropertyMetadata(false));

        /// <summary>
        /// Dependency property for <see cref="IsValid"/>
        /// </summary>
        public static readonly DependencyProperty IsValidProperty = DependencyProperty.Register(nameof(IsValid), typeof(bool), typeof(SSOEndpointsList), new PropertyMetadata(true));

        ///<summary>Gets or sets a flag indicating if the "Copy to Clipboard" command is supported </summary>
        public bool CanCopyToClipBoard { get { return (bool)GetValue(CanCopyToClipBoardProperty); } set { SetValue(CanCopyToClipBoardProperty, value); } }

        ///<summary>Gets or sets a flag indicating if the "Download from endpoint" command is supported </summary>
        public bool CanDownloadFromEndpoint { get { return (bool)GetValue(CanDownloadFromEndpointProperty); } set { SetValue(CanDownloadFromEndpointProperty, value); } }

        ///<summary>Gets or sets a flag indicating if the "Copy to Clipboard" command should be shown </summary>
        public bool IsCopyToClipboardSupported { get { return (bool)GetValue(IsCopyToClipboardSupportedProperty); } set { SetValue(IsCopyToClipboardSupportedProperty, value); } }

        ///<summary>Gets or sets a flag indicating if the "Download from endpoint" should be shown </summary>
        public bool IsDownloadSupported { get { return (bool)GetValue(IsDownloadSupportedProperty); } set { SetValue(IsDownloadSupportedProperty, value); } }

        ///<summary>String filter used to show/hide rows in the data grid </summary>
        public string SearchFilter { get { return (string)GetValue(SearchFilterProperty); } set { SetValue(SearchFilterProperty, value); } }

        ///<summary>Gets or sets a flag indicating if the "Add" command should be shown </summary>
        public bool IsAddSupported
        {
            get { return (bool)GetValue(IsAddSupportedProperty); }
            set { SetValue(IsAddSupportedProperty, value); }
        }

        ///<summary>Gets or sets a flag indicating if the "Delete" command should be shown </summary>
        public bool IsDeleteSupported
        {
            get { return (bool)GetValue(IsDeleteSupportedProperty); }
            set { SetValue(IsDeleteSupportedProperty, value); }
        }
        /// <summary>
        /// Gets aor sets a flag indicating if the side is valid
        /// </summary>
        public bool IsValid
        {
            get { return (bool)GetValue(IsValidProperty); }
            set { SetValue(IsValidProperty, value); }
        }

        /// <summary>
        /// Null until Initialize supplies a workspace. Callers dereference it without a null check.
        /// </summary>
        private IDatastoreProxy Proxy => Workspace?.Proxy;

        /// <summary>
        /// Gets endpoints data list.
        /// </summary>
        public ObservableCollection<EndpointItem> Endpoints { get; } = new ObservableCollection<EndpointItem>();

        /// <summary>
        /// Gets endpoints  marked to be deleted
        /// </summary>
        public IList<EndpointItem> EndpointsToDelete { get; } = new List<EndpointItem>();
        private IWorkspace Workspace { get; set; }

        private IEndpointPage EndpointsPage { get; set; }
        /// <summary>
        /// Initializes a new instance of <see cref="SSOEndpointsList"/>.
        /// </summary>
        public SSOEndpointsList()
        {
            InitializeComponent();
            Endpoints.CollectionChanged += OnItemsCollectionChanged;
        }

        #region  IDisposable overrides

        /// <summary>
        /// Releases unmanaged and – optionally – managed resources
        /// </summary>
        public void Dispose()
        {
            // Remove events
            Endpoints.CollectionChanged -= OnItemsCollectionChanged;
        }

        /// <summary>
        /// Collections Changed event Handler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnItemsCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Each row's EditModeChanged and Modified handlers are attached on Add and detached on
            // Remove, so a removed row no longer triggers validation or change events.
            switch (e.Action)
            {
                case System.Collections.Specialized.NotifyCollectionChangedAction.Add:
                    if (e.NewItems != null)
                    {
                        foreach (EndpointItem newItem in e.NewItems)
                        {
                            newItem.EditModeChanged += OnItemEditModeChanged;
                            newItem.Modified += OnItemModified;
                        }
                    }
                    else
                    {
                        // An Add notification is expected to carry its new items; none is an
                        // error.
                        throw new ArgumentOutOfRangeException();
                    }
                    break;
                case System.Collections.Specialized.NotifyCollectionChangedAction.Reset:
                    // A Reset notification from ObservableCollection normally carries no OldItems,
                    // so rows dropped by Clear keep their handlers attached.
                    if (e.OldItems != null)
                    {
                        foreach (EndpointItem oldItem in e.OldItems)
                        {
                            oldItem.EditModeChanged -= OnItemEditModeChanged;
                            oldItem.Modified -= OnItemModified;
                        }
                    }
                    break;
                case System.Collections.Specialized.NotifyCollectionChangedAction.Remove:
                    if (e.OldItems != null)
                    {
                        foreach (EndpointItem oldItem in e.OldItems)
                        {
                            oldItem.EditModeChanged -= OnItemEditModeChanged;
                            oldItem.Modified -= OnItemModified;
                        }
                    }
                    else
                    {
                        throw new ArgumentOutOfRangeException();
                    }
                    break;
                // Replaced items are neither hooked nor unhooked here.
                case System.Collections.Specialized.NotifyCollectionChangedAction.Replace:
                    break;
                case System.Collections.Specialized.NotifyCollectionChangedAction.Move:
                    break;
                default:
                    // Any action not listed above is treated as an error.
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Client validation
        /// </summary>
        /// <param name="sender"> The watcher that fired the event</param>
        /// <param name="e">The event args</param>
        private void OnItemEditModeChanged(object sender, EventArgs e)
        {
            // Validation runs when a row leaves edit mode. A row entering edit mode becomes the
            // selected row instead.
            if (sender is EndpointItem item && !item.IsInEditMode)
            {
                Validate();
            }
            if (sender is EndpointItem i && i.IsInEditMode)
            {
                EndpointList.SelectedItem = i;
            }
        }

        /// <summary>
        /// Client validation
        /// </summary>
        /// <param name="sender"> The watcher that fired the event</param>
        /// <param name="e">The event args</param>
        private void OnItemModified(object sender, EventArgs e)
        {
            if (sender is not EndpointItem i)
            {
                return;
            }

            // Overwritten is recomputed only when the stored entity has an original endpoint
            // string. For a new row, or a stored one without it, the flag keeps its current value;
            // new rows start with it set.
            var mappings = Proxy.EntityManager.GetEntity<IBOEndpoint>(i.EntityGuid);
            if (!string.IsNullOrEmpty(mappings?.OriginalEndpointString))
            {
                // The URL comparison is ordinal and case-sensitive, unlike the duplicate check in
                // Validate.
                i.Overwritten = !mappings.OriginalEndpointString.Equals(i.URL);
            }

            EndpointsChanged.Raise(this);
            Validate();
        }

        /// <summary>
        /// Check if the <see cref="DownloadFromEndpointCommand"/> command can be executed
        /// </summary>
        private void OnCanDownloadFromEndpoint(object sender, CanExecuteRoutedEventArgs e)
        {
            // The command is enabled only when download is supported and exactly one row is
            // selected. Otherwise CanExecute keeps its default of false.
            if (!IsDownloadSupported || EndpointList.SelectedItems.Count != 1)
            {
                return;
            }

            // Once set, CanDownloadFromEndpoint is never set back to false here.
            CanDownloadFromEndpoint = true;
            e.CanExecute = true;
            e.Handled = true;
        }

        /// <summary>
        /// Executes the <see cref="DownloadFromEndpointCommand"/> command
        /// </summary>
        private void OnDownloadFromEndpointExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            // The same single-selection rule is checked again, since the command can run without a
            // fresh CanExecute.
            if (!IsDownloadSupported || EndpointList.SelectedItems.Count != 1)
            {
                return;
            }

            var dlg = new SaveFileDialog
            {
                Filter = "xml(*.xml)|*.xml;",
                DefaultExt = ".xml",
                FilterIndex = 0,
                RestoreDirectory = true,
                OverwritePrompt = true,
                ValidateNames = true,
                AddExtension = true,
            };

            //Show the dialog and check that a file has been selected
            if (dlg.ShowDialog() != true)
            {
                return;
            }
            try
            {
                var downloadArgs = new EndpointDownload
                {
                    Filename = dlg.FileName,
                };
                // The handler may be null; the invoked task is shown with a waiting dialog. If the
                // call throws, the catch below shows the error instead of the success message.
                WaitingDlg.ShowDialogDuringTask(DownloadRequestedAsync?.Invoke(this, downloadArgs), TLanguage.GetString(10323), StyleKeys.LabelStyles.Header2);
                // The success message is shown only after the waiting dialog returns without an
                // exception.
                EmoMessageBox.Show(TLanguage.GetString(522), TLanguage.GetString(1527) + ": " + dlg.FileName, TLanguage.GetString(25), EmoMessageBoxImage.Information);
                e.Handled = true;
            }
            catch (Exception ex)
            {
                // Any failure is logged and shown with its full exception text.
                GlobalLogManager.GetClassLogger(typeof(SSOEndpointsList)).TraceError(ex, "Unknown exception downloading the data.");
                EmoMessageBox.Show(TLanguage.GetString(808), ex.ToString(), TLanguage.GetString(25), EmoMessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Call when the search string changes
        /// </summary>
        private void OnSearchChanged(object sender, EventArgs e)
        {
            ICollectionView view = CollectionViewSource.GetDefaultView(Endpoints);

            if (!string.IsNullOrEmpty(SearchFilter))
            {
                // Rows are matched by a case-insensitive substring of their ToString text. The
                // same text is what gets copied to the clipboard.
                view.Filter = o => o.ToString().IndexOf(SearchFilter, StringComparison.OrdinalIgnoreCase) != -1;
            }
            else
            {
                // An empty or null filter shows every row.
                view.Filter = null;
            }
        }

        /// <summary>
        /// Called when key is pressed with list focus
        /// </summary>
        private void OnKeyDown(object sender, KeyEventArgs e)
        {
            // Only Ctrl+C with no other modifier triggers a copy. Ctrl+Shift+C, for example, is
            // ignored.
            if (e.Key != Key.C || Keyboard.Modifiers != ModifierKeys.Control)
            {
                return;
            }

            // CanCopyToClipBoard is set by the CanExecute handler, so the key shortcut works only
            // after the command has been evaluated as enabled at least once.
            if (CanCopyToClipBoard)
            {
                CopySelectionToClipboard(null);
            }
        }

        /// <summary>
        /// Check if the <see cref="CommandAdd"/> command can be executed
        /// </summary>
        private void OnCommandAddCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Adding requires the EditRoleProperties privilege on the page's associated role.
            // Initialize must run first, or Workspace and EndpointsPage are null here.
            var hasPrivilege = Workspace.Privileges.HasPrivilege(EndpointsPage.AssociatedRole, Privilege.EditRoleProperties);
            if (hasPrivilege)
            {
                e.CanExecute = true;
            }
            e.Handled = true;
        }

        /// <summary>
        /// Executes the <see cref="CommandAdd"/> command
        /// </summary>
        /// <param name="sender">The sender</param>
        /// <param name="e">Tbe event args</param>
        private void OnCommandAddExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            // Monitored roles whose entity cannot be found are skipped.
            ObservableDictionary<Guid, string> roleGuids = new ObservableDictionary<Guid, string>();
            foreach (Guid key in EndpointsPage.MonitoredRoles)
            {
                IBORole role = Proxy.EntityManager.GetEntity<IBORole>(key);
                if (role != null)
                {
                    roleGuids.Add(key, role.Name);
                }
            }

            ObservableDictionary<Guid, string> serverGuids = new ObservableDictionary<Guid, string>();

            // The new row defaults to the first resolved role. With no resolvable role, the key is
            // Guid.Empty, lookup yields nothing, and no row is added.
            var boRole = Proxy.EntityManager.GetEntity<IBORole>(roleGuids.FirstOrDefault().Key);
            if (boRole == null)
            {
                e.Handled = true;
                return;
            }

            // The server list comes from the default role's servers. Servers whose entity cannot
            // be found are skipped.
            foreach (var key in boRole.RoleServers.Keys)
            {
                var server = Proxy.EntityManager.GetEntity<IBOServer>(key);
                if (server != null)
                {
                    serverGuids.Add(key, server.Name);
                }
            }

            // New rows start in edit mode and marked as overwritten. A role with no servers leaves
            // Server as Guid.Empty, which Validate reports as an error.
            EndpointItem ep = new EndpointItem
            {
                IsInEditMode = true,
                IsNew = true,
                Roles = roleGuids,
                Role = roleGuids.FirstOrDefault().Key,
                Servers = serverGuids,
                Server = serverGuids.FirstOrDefault().Key,
                Overwritten = true
            };

            // Adding the row first hooks its handlers through the collection-changed handler, so
            // selecting it afterwards is safe.
            Endpoints.Add(ep);
            EndpointList.SelectedItem = ep;
            EndpointsChanged.Raise(this);
            Validate();
            e.Handled = true;
        }

        /// <summary>
        /// Check if the <see cref="CommandDelete"/> command can be executed
        /// </summary>
        private void OnCommandDeleteCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Delete needs the same privilege as Add, plus at least one selected row.
            var hasPrivilege = Workspace.Privileges.HasPrivilege(EndpointsPage.AssociatedRole, Privilege.EditRoleProperties);
            if (hasPrivilege && EndpointList.SelectedItems.Count > 0)
            {
                e.CanExecute = true;
            }
            e.Handled = true;
        }

        /// <summary>
        /// Executes the <see cref="CommandDelete"/> command.
        /// </summary>
        private void OnCommandDeleteExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            // The selection is copied before removal, since removing rows changes SelectedItems.
            var endpointsToDelete = EndpointList.SelectedItems.Cast<EndpointItem>().ToArray();
            if (!endpointsToDelete.Any())
            {
                return;
            }

            // Deleted rows are kept in EndpointsToDelete so the caller can act on them. The same
            // row is never queued twice, because it is no longer in the list.
            EndpointsToDelete.AddRange(endpointsToDelete);
            Endpoints.RemoveAll(endpointsToDelete);
            EndpointList.UnselectAll();

            EndpointsChanged.Raise(this);
            Validate();
            e.Handled = true;
        }

        /// <summary>
        /// Check if the <see cref="CopyToClipboardCommand"/> command can be executed
        /// </summary>
        private void CanCopyToClipboard(object sender, CanExecuteRoutedEventArgs e)
        {
            // Enables the command only when copy is supported and a row is selected. Once set,
            // CanCopyToClipBoard is never cleared here.
            if (!IsCopyToClipboardSupported || EndpointList.SelectedItems.Count <= 0)
            {
                return;
            }

            CanCopyToClipBoard = true;
            e.CanExecute = true;
            e.Handled = true;
        }

        /// <summary>
        /// Executes the <see cref="CopyToClipboardCommand"/> command
        /// </summary>
        private void OnCopyToClipboardExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            CopySelectionToClipboard(e);
        }

        /// <summary>
        /// The role selection changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnRoleSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (sender is not ComboBox cb)
            {
                return;
            }

            if (cb.DataContext is not EndpointItem item)
            {
                return;
            }

            ObservableDictionary<Guid, string> servers = new ObservableDictionary<Guid, string>();
            // Assumes the combo box has a selected Guid and the role resolves; a null value or a
            // missing role throws here.
            var role = Proxy.EntityManager.GetEntity<IBORole>((Guid)cb.SelectedValue);
            foreach (var key in role.RoleServers.Keys)
            {
                var server = Proxy.EntityManager.GetEntity<IBOServer>(key);
                if (server != null)
                {
                    servers.Add(key, server.Name);
                }
            }

            // The row's existing server dictionary is refilled in place rather than replaced, so
            // the bound combo box sees the change. A Server value not in the new list is reset.
            item.Servers.Clear();
            item.Servers.AddRange(servers);
            if (!item.Servers.Any(s => s.Key == item.Server))
            {
                item.Server = item.Servers.FirstOrDefault().Key;
                Validate();
            }
        }

        #endregion

        /// <summary>
        /// Initializes the control.
        /// </summary>
        public void Initialize(IWorkspace workspace, IEndpointPage page)
        {
            Workspace = workspace;
            EndpointsPage = page;
        }

        #region Private functions

        /// <summary>
        /// Method called to copy selection to clipboard
        /// </summary>
        private void CopySelectionToClipboard(RoutedEventArgs e)
        {
            if (!IsCopyToClipboardSupported || !CanCopyToClipBoard || EndpointList.SelectedItems.Count <= 0)
            {
                return;
            }

            string clipboardText;
            // A single row is copied without a trailing newline. Several rows are copied one per
            // line, each ending with a newline.
            if (EndpointList.SelectedItems.Count == 1)
            {
                clipboardText = EndpointList.SelectedItems[0].ToString();
            }
            else
            {
                var builder = new StringBuilder();
                foreach (var row in EndpointList.SelectedItems)
                {
                    var rowText = row.ToString();
                    builder.AppendLine(rowText);
                }
                clipboardText = builder.ToString();
            }

            Clipboard.SetText(clipboardText);

            // e is null when the copy comes from the key handler.
            if (e != null)
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Sets each row's Error text and then IsValid. Rows are checked in list order, and the
        /// first failing rule decides the message.
        /// </summary>
        private void Validate(bool removeEmptyEntries = false)
        {
            // Empty-URL rows are removed before the duplicate pass, so they can neither collide
            // nor be flagged. The removals raise Remove notifications, which unhook the rows'
            // handlers.
            if (removeEmptyEntries)
            {
                //remove empty entries
                foreach (var item in Endpoints.ToArray())
                {
                    if (string.IsNullOrEmpty(item.URL))
                    {
                        Endpoints.Remove(item);
                    }
                }
            }

            // Duplicate check is case-insensitive, and only rows that pass every earlier check
            // enter the set. So the first valid row with a given URL stays clean and every later
            // row with the same URL gets the duplicate error. A row with an invalid URL or a
            // missing role or server does not claim its URL.
            HashSet<string> set = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            foreach (var item in Endpoints)
            {
                if (item.IsInvalidURL)
                {
                    item.Error = TLanguage.GetString(17304);
                }
                else if (set.Contains(item.URL))
                {
                    item.Error = TLanguage.GetString(8874);
                }
                else if (item.Role == Guid.Empty)
                {
                    item.Error = TLanguage.GetString(7518);
                }
                else if (item.Server == Guid.Empty)
                {
                    item.Error = TLanguage.GetString(7518);
                }
                else
                {
                    item.Error = null;
                    set.Add(item.URL);
                }
            }
            // IsValid is true only when no row has an invalid URL or any error text. An empty list
            // is valid.
            bool result = Endpoints.All(x => !x.IsInvalidURL && string.IsNullOrEmpty(x.Error));
            IsValid = result;
        }

        #endregion
    }
}
