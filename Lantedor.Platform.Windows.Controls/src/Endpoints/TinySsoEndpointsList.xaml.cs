/*
 * Backs a WPF list of SSO endpoint items with search filtering, clipboard copy and add, edit and
 * delete commands, and keeps an overall IsValid flag. Initialize must run before any item is added
 * or any command fires, because the collection handler and the commands read the workspace's proxy
 * and privileges. Each item added to Endpoints is subscribed to its edit-mode and modified events
 * and is run through OnItemModified right away. From then on, changes flow through OnItemModified
 * or the command handlers into EndpointsChanged and Validate. Deleted items leave Endpoints but
 * are kept in EndpointsToDelete for the owner.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using Lantedor.Collections.Generic;
using Lantedor.Platform.Common.Core;
using Lantedor.Platform.Interfaces.DatastoreProxy.Entities;
using Lantedor.Platform.Windows.Controls.Endpoints.Interfaces;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Windows.Controls;
using Lantedor.Epsilon.Common.Interfaces.Workspace;

namespace Lantedor.Platform.Windows.Controls.Endpoints
{
	public partial class TinySsoEndpointsList : IDisposable
	{
		/// <summary>
		/// Eight dependency properties follow; all default to false except SearchFilter, which
		/// starts empty, and IsValid, which starts true so an empty list reads as valid.
		/// </summary>
		public static readonly DependencyProperty IsDownloadSupportedProperty = DependencyProperty.Register(
			"IsDownloadSupported", typeof(bool), typeof(TinySsoEndpointsList), new PropertyMetadata(false));

		public  static readonly DependencyProperty CanCopyToClipBoardProperty = DependencyProperty.Register(
			"CanCopyToClipBoard", typeof(bool), typeof(TinySsoEndpointsList), new PropertyMetadata(false));

		public static readonly DependencyProperty CanDownloadFromEndpointProperty = DependencyProperty.Register(
			"CanDownloadFromEndpoint", typeof(bool), typeof(TinySsoEndpointsList), new PropertyMetadata(false));

		public static readonly DependencyProperty IsCopyToClipboardSupportedProperty = DependencyProperty.Register(
			"IsCopyToClipboardSupported", typeof(bool), typeof(TinySsoEndpointsList), new PropertyMetadata(false));

		public static readonly DependencyProperty SearchFilterProperty = DependencyProperty.Register(
			"SearchFilter", typeof(string), typeof(TinySsoEndpointsList), new PropertyMetadata(""));

		public static readonly DependencyProperty IsAddSupportedProperty = DependencyProperty.Register(
			"IsAddSupported", typeof(bool), typeof(TinySsoEndpointsList), new PropertyMetadata(false));

		public static readonly DependencyProperty IsDeleteSupportedProperty = DependencyProperty.Register(
			"IsDeleteSupported", typeof(bool), typeof(TinySsoEndpointsList), new PropertyMetadata(false));

		public static readonly DependencyProperty IsValidProperty = DependencyProperty.Register(
			"IsValid", typeof(bool), typeof(TinySsoEndpointsList), new PropertyMetadata(true));

		/// <summary>
		/// Raised after an item is modified, added through the dialog, edited or deleted; it
		/// carries no details, so listeners must reread Endpoints.
		/// </summary>
		public event EventHandler EndpointsChanged;

		public ObservableCollection<EndpointItem> Endpoints { get; } = new ObservableCollection<EndpointItem>();
		/// <summary>
		/// Items removed by the Delete command accumulate here and are never cleared by this class,
		/// so the owner can act on them after they leave Endpoints.
		/// </summary>
		public IList<EndpointItem> EndpointsToDelete { get; } = new List<EndpointItem>();

		/// <summary>
		/// Set only when an item is copied through the copy command; Ctrl+C copies go through
		/// CopySelectionToClipboard directly and do not set it.
		/// </summary>
		public bool HasCopiedOnce;

		/// <summary>
		/// Switched on by the copy command's CanExecute handler when copying is supported, and
		/// gates the Ctrl+C shortcut in OnKeyDown.
		/// </summary>
		public bool CanCopyToClipBoard
		{
			get => (bool) GetValue(CanCopyToClipBoardProperty);
            set => SetValue(CanCopyToClipBoardProperty, value);
        }

		public bool CanDownloadFromEndpoint
		{
			get => (bool) GetValue(CanDownloadFromEndpointProperty);
            set => SetValue(CanDownloadFromEndpointProperty, value);
        }

		public bool IsCopyToClipboardSupported
		{
			get => (bool) GetValue(IsCopyToClipboardSupportedProperty);
            set => SetValue(IsCopyToClipboardSupportedProperty, value);
        }

		public bool IsDownloadSupported
		{
            get => (bool)GetValue(IsDownloadSupportedProperty);
            set => SetValue(IsDownloadSupportedProperty, value);
		}

		public string SearchFilter
		{
			get => (string) GetValue(SearchFilterProperty);
            set => SetValue(SearchFilterProperty, value);
        }

		public bool IsAddSupported
		{
			get => (bool) GetValue(IsAddSupportedProperty);
            set => SetValue(IsAddSupportedProperty, value);
        }

		public bool IsDeleteSupported
		{
			get => (bool) GetValue(IsDeleteSupportedProperty);
            set => SetValue(IsDeleteSupportedProperty, value);
        }

		public bool IsValid
		{
			get => (bool) GetValue(IsValidProperty);
            set => SetValue(IsValidProperty, value);
        }

		/// <summary>
		/// Null until Initialize supplies a workspace; members that read Proxy.EntityManager or
		/// Workspace without a check fail before that.
		/// </summary>
		private IDatastoreProxy Proxy => Workspace?.Proxy;
		private IWorkspace Workspace { get; set; }

		private IEndpointPage EndpointsPage { get; set; }

		/// <summary>
		/// Because the handler is attached here, any item added before Initialize goes through
		/// OnItemModified, which dereferences Proxy, so Initialize has to come first.
		/// </summary>
		public TinySsoEndpointsList()
		{
			InitializeComponent();
			Endpoints.CollectionChanged += OnItemsCollectionChanged;
		}

		public void Dispose()
		{
			Endpoints.CollectionChanged -= OnItemsCollectionChanged;
		}

		private void OnItemsCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
		{
            switch (e.Action)
            {
                case System.Collections.Specialized.NotifyCollectionChangedAction.Add:
                    if (e.NewItems == null)
                        throw new System.ArgumentOutOfRangeException();

                    foreach (EndpointItem item in e.NewItems)
                    {
                        item.EditModeChanged += OnItemEditModeChanged;
                        item.Modified += OnItemModified;
                        // Runs the modified logic at once so a freshly added item gets its
                        // description, Overwritten flag and validation before any edit.
                        OnItemModified(item, null);
                    }
                    break;

                case System.Collections.Specialized.NotifyCollectionChangedAction.Reset:
                    // Handlers are detached on Reset only when the notification carries the old
                    // items.
                    if (e.OldItems != null)
                    {
                        foreach (EndpointItem item in e.OldItems)
                        {
                            item.EditModeChanged -= OnItemEditModeChanged;
                            item.Modified -= OnItemModified;
                        }
                    }
                    break;

                case System.Collections.Specialized.NotifyCollectionChangedAction.Remove:
                    if (e.OldItems == null)
                        throw new System.ArgumentOutOfRangeException();

                    foreach (EndpointItem item in e.OldItems)
                    {
                        item.EditModeChanged -= OnItemEditModeChanged;
                        item.Modified -= OnItemModified;
                    }
                    break;

                case System.Collections.Specialized.NotifyCollectionChangedAction.Replace:
                case System.Collections.Specialized.NotifyCollectionChangedAction.Move:
                    break;

                default:
                    throw new System.ArgumentOutOfRangeException();
            }
        }

		private void OnItemEditModeChanged(object sender, EventArgs e)
		{
			var item = sender as EndpointItem;

			// Leaving edit mode revalidates the whole list, while entering edit mode makes the
			// item the selected row.
			if (item != null && !item.IsInEditMode)
			{
				Validate();
			}

			if (item != null && item.IsInEditMode)
			{
				EndpointList.SelectedItem = item;
			}
		}

		private void OnItemModified(object sender, EventArgs e)
		{
			var endpointItem = sender as EndpointItem;
			if (endpointItem == null)
				return;

			//Update endpointdescription and error to endpoint
            if (!string.IsNullOrEmpty(endpointItem.URL)) 
			{
				// Role and server names come from the item's own lookup tables, and a missing key
				// yields an empty name; for example, a role "Main" with no matching server gives
				// the description "Main " with a trailing space.
				string role, roleString;
				role = endpointItem.Roles.TryGetValue(endpointItem.Role, out roleString) ? roleString : string.Empty;
				string servers, serverString;
				servers = endpointItem.Servers.TryGetValue(endpointItem.Server, out serverString) ? serverString : string.Empty;
				
				string endpointDescriptionContent = role + " " + servers;
				endpointItem.EndpointDescription = endpointDescriptionContent;
				// For an item with a URL the Error text doubles as the URL display; the Validate
				// call below may replace it with a message.
				endpointItem.Error = endpointItem.URL;
            }

			var originalEndpoint = Proxy.EntityManager.GetEntity<IBOEndpoint>(endpointItem.EntityGuid);
            if (!string.IsNullOrEmpty(originalEndpoint?.OriginalEndpointString))
			{
				endpointItem.Overwritten = !originalEndpoint.OriginalEndpointString.Equals(endpointItem.URL);
			}

			// Notifying listeners and then revalidating means every item modification also
			// refreshes IsValid.
			EndpointsChanged.Raise(this);
			Validate();
		}

		private void OnSearchChanged(object sender, EventArgs e)
		{
			// The predicate reads SearchFilter each time it runs and keeps any item whose ToString
			// contains it, ignoring case; a filter of abc keeps an item whose text contains ABC,
			// and an empty filter removes filtering.
			var listCollectionView = CollectionViewSource.GetDefaultView(Endpoints);
			if (!string.IsNullOrEmpty(SearchFilter))
				listCollectionView.Filter = o =>
				{
					return o.ToString().IndexOf(SearchFilter, System.StringComparison.OrdinalIgnoreCase) != -1;
				};
			else
				listCollectionView.Filter = null;
		}

		private void OnKeyDown(object sender, KeyEventArgs e)
		{
			// Only Ctrl on its own counts: with Ctrl+Shift+C, Modifiers is not equal to Control,
			// so the key is ignored.
			if (e.Key != Key.C || Keyboard.Modifiers != ModifierKeys.Control) return;

            // Copies the selected row, but only after the copy command's CanExecute has turned
            // CanCopyToClipBoard on.
            if (CanCopyToClipBoard)
                CopySelectionToClipboard(EndpointList.SelectedItem as EndpointItem);
        }

		/// <summary>
		/// CanExecute stays false unless a workspace is set and the user holds the edit privilege
		/// on the page's associated role; the event is marked handled either way, so the query
		/// stops here.
		/// </summary>
		private void OnCommandAddCanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			// hide the Add button for users who do not have edit privileges
			if (Workspace != null)
			{
				var hasUserPrivilegeToEditRoleProperties = Workspace.Privileges.HasPrivilege(EndpointsPage.AssociatedRole, Privilege.EditRoleProperties);
				if (hasUserPrivilegeToEditRoleProperties)
				{
					e.CanExecute = true;
				}
			}

            e.Handled = true;
		}

		private void OnCommandAddExecuted(object sender, ExecutedRoutedEventArgs e)
		{
			var roles = new ObservableDictionary<Guid, string>();

			// Only monitored roles that resolve to an entity enter the choice list, and the first
			// of them becomes the default role.
			foreach (var guid in EndpointsPage.MonitoredRoles)
			{
				var role = Proxy.EntityManager.GetEntity<IBORole>(guid);
				if (role != null) roles.Add(guid, role.Name);
			}

			var servers = new ObservableDictionary<Guid, string>();

			// With no resolved roles, FirstOrDefault yields a key of Guid.Empty; if the lookup
			// returns no role, the command ends without opening the dialog.
			var defaultRole = Proxy.EntityManager.GetEntity<IBORole>(roles.FirstOrDefault().Key);

			if (defaultRole == null)
			{
				e.Handled = true;

				return;
			}

			// The server choices come only from the default role's servers, so Server starts as
			// the first of them, or as Guid.Empty when none resolve, which Validate flags as a
			// missing required field.
			if (defaultRole.RoleServers.Any())
			{
				foreach (var roleServerGuid in defaultRole.RoleServers.Keys)
				{
					var roleServer = Proxy.EntityManager.GetEntity<IBOServer>(roleServerGuid);
					if (roleServer != null) servers.Add(roleServerGuid, roleServer.Name);
				}
			}

			// The item starts out marked new and overwritten, and it reaches Endpoints only if the
			// dialog returns true.
			var item = new EndpointItem
			{
				IsInEditMode = false,
				IsNew = true,
				Roles = roles,
				Role = roles.FirstOrDefault().Key,
				Servers = servers,
				Server = servers.FirstOrDefault().Key,
				Overwritten = true
			};

			using (var dialog = new EndpointDialog(Workspace.Proxy, item))
			{
				// Setting the active monitor's window as Owner makes the dialog open over that
				// window.
				dialog.Owner = Workspace.ActiveMonitor.Window;

				var result = dialog.ShowDialog();
				if (result == true)
				{
					var newItem = dialog.EndpointItem;
					// Adding to Endpoints triggers the collection handler, which subscribes to the
					// item's events and runs OnItemModified on it.
					Endpoints.Add(newItem);
					EndpointList.SelectedItem = item;
					EndpointsChanged.Raise(this);
					Validate();
				}

				e.Handled = true;
			}
		}

		private void OnCommandDeleteCanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			// hide the Delete button for users who do not have edit privileges
			if (Workspace != null)
			{
				var hasUserPrivilegeToEditRoleProperties = Workspace.Privileges.HasPrivilege(EndpointsPage.AssociatedRole, Privilege.EditRoleProperties);
				if (hasUserPrivilegeToEditRoleProperties)
				{
                    // This will support batch deletion
                    if (EndpointList.SelectedItems.Count > 0)
						e.CanExecute = true;
                }
            }

            e.Handled = true;
		}

		private void OnCommandDeleteExecuted(object sender, ExecutedRoutedEventArgs e)
		{
			// use ToArray to de-reference the SelectedItems collection and prevent it from being
			// changed as we're clearing it
			var endpoints = EndpointList.SelectedItems.Cast<EndpointItem>().ToArray();

			if (!endpoints.Any()) return;

			//this is a list of all items that are going to be deleted
			EndpointsToDelete.AddRange(endpoints);

			// Items are recorded before they are removed, and the selection is then cleared, so
			// Delete's CanExecute stays false until something new is selected.
			Endpoints.RemoveAll(endpoints);

			EndpointList.UnselectAll();

			EndpointsChanged.Raise(this);
			// Revalidating can clear duplicate errors on items that clashed with a deleted one.
			Validate();

            e.Handled = true;
		}

		private void OnCommandEditCanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			// hide the Edit button for users who do not have edit privileges
			if (Workspace != null)
			{
				var hasUserPrivilegeToEditRoleProperties = Workspace.Privileges.HasPrivilege(EndpointsPage.AssociatedRole, Privilege.EditRoleProperties);
				if (hasUserPrivilegeToEditRoleProperties)
				{
					// Edit is enabled whenever any row is selected; with several selected, the
					// command works on SelectedItem alone.
					if (EndpointList.SelectedItem != null)
						e.CanExecute = true;
				}
			}

            e.Handled = true;
		}

		private void OnCommandEditExecuted(object sender, ExecutedRoutedEventArgs e)
		{
			var item = EndpointList.SelectedItem as EndpointItem;
			if (item == null)
				return;

			// The selected item itself is passed to the dialog. On a true result the row is
			// reselected and the change is announced and validated; a cancelled dialog raises
			// nothing here.
			using (var dialog = new EndpointDialog(Workspace.Proxy, item))
			{
				dialog.Owner = Workspace.ActiveMonitor.Window;

				var result = dialog.ShowDialog();
				if (result == true)
				{
					EndpointList.SelectedItem = item;

					EndpointsChanged.Raise(this);
					Validate();
				}

                e.Handled = true;
			}
		}

		/// <summary>
		/// When copying is unsupported the event is left unhandled, so CanExecute stays false and
		/// routing continues. Otherwise the handler also switches on CanCopyToClipBoard, which is
		/// what enables Ctrl+C.
		/// </summary>
		private void CanCopyToClipboard(object sender, CanExecuteRoutedEventArgs e)
		{
			if (!IsCopyToClipboardSupported)
                return;
                
			CanCopyToClipBoard = true;
			e.CanExecute = true;
			e.Handled = true;
		}

		private void OnCopyToClipboardExecuted(object sender, ExecutedRoutedEventArgs e)
		{
			// The row to copy comes from the command parameter, not the selection; a missing or
			// non-item parameter copies nothing, but the event is still handled.
			var item = e.Parameter as EndpointItem;

			if (item != null)
			{
				CopySelectionToClipboard(item);
				HasCopiedOnce = true;
			}

            e.Handled = true;
		}

		private void OnEnterKeyDown(object sender, KeyEventArgs e)
		{
			// Marking Return as handled stops the key from travelling further along its routed
			// path.
			if (e.Key == Key.Return)
			{
				e.Handled = true;
			}
		}

		/// <summary>
		/// Must be called before items are added or commands run: OnItemModified and the Add and
		/// Edit commands use both values without null checks, and the privilege checks test only
		/// Workspace before reading EndpointsPage.
		/// </summary>
		public void Initialize(IWorkspace workspace, IEndpointPage page)
		{
			Workspace = workspace;
			EndpointsPage = page;
		}

		private static void CopySelectionToClipboard(EndpointItem item)
		{
			if (item == null)
				return;

			// The clipboard gets the same ToString text that the search filter matches against,
			// and the item is then flagged IsCopied.
			string content = item.ToString();
            Clipboard.SetText(content);

			item.IsCopied = true;
		}

		private void Validate(bool removeEmptyEntries = false)
		{
			if (removeEmptyEntries)
			{
				foreach (var item in Endpoints.ToArray()) //use copy for removal
				{
					if (string.IsNullOrEmpty(item.URL))
					{
						Endpoints.Remove(item);
					}
				}
			}

			// Duplicates are compared case-insensitively but without trimming, so a trailing space
			// makes two URLs distinct here.
			var existingURLs = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

			foreach (var item in Endpoints)
			{
				//check for valid input
				if (item.IsInvalidURL)
				{
					item.IsValid = false;
					item.Error = TLanguage.GetString(TLanguageId.TinyErrorInvalidURL);
					continue;
				}

				//check for duplicate urls
				if (existingURLs.Contains(item.URL))
				{
					item.IsValid = false;
					item.Error = TLanguage.GetString(TLanguageId.DuplicateError);
					continue;
				}

				//check for no role
				if (item.Role == Guid.Empty)
				{
					item.IsValid = false;
					item.Error = TLanguage.GetString(TLanguageId.RequiredFieldError);
					continue;
				}
				//check for no Servers
				if (item.Server == Guid.Empty)
				{
					item.IsValid = false;
					item.Error = TLanguage.GetString(TLanguageId.RequiredFieldError);
					continue;
				}

				item.Error = item.URL; //Fill the error with URL
				item.IsValid = true;
				existingURLs.Add(item.URL);
			}

			// The list is valid only when every item is; an empty list gives true.
			var isValid = Endpoints.All(x => x.IsValid);
			IsValid = isValid;
		}
	}
}
