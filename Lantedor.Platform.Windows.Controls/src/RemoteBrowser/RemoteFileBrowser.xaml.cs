using Lantedor.Platform.Windows.Controls.Dialogs;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Interfaces.Services;
using Lantedor.Threading.Tasks;
using Lantedor.Windows.Controls;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Threading;

namespace Lantedor.Platform.Windows.Controls.RemoteBrowser
{
	/// <summary>
	/// Browse remote pc folder selecting a folder or a file to make the request to the server.
	/// </summary>
	public partial class RemoteFileBrowser : OnlineWindow, IRemoteFileBrowser
	{
		/// <summary>
		/// The type of item available for selection (files or folders).
		/// </summary>
		public enum BrowserSelectionType
		{
			/// <summary>
			/// Browser in file mode.
			/// </summary>
			Files,
			/// <summary>
			/// Browser in folder mode.
			/// </summary>
			Folders
		}

		#region Fields

		/// <summary>
		/// Indicates if the creation of folders is allowed.
		/// </summary>
		public static readonly DependencyProperty AllowFolderCreationProperty =
			DependencyProperty.Register(nameof(AllowFolderCreation), typeof(bool), typeof(RemoteFileBrowser), new PropertyMetadata(true));

		/// <summary>
		/// Gets or sets the CurrentFolderProperty.
		/// </summary>
		public static readonly DependencyProperty CurrentFolderProperty =
			DependencyProperty.Register(nameof(CurrentFolder), typeof(RemoteFolder), typeof(RemoteFileBrowser), new PropertyMetadata(null, OnPropertyCurrentFolderChanged));

		/// <summary>
		/// Indicates if that creation is possible (creation is checked when the path is changed).
		/// </summary>
		public static readonly DependencyProperty IsSelectionValidProperty =
			DependencyProperty.Register(nameof(IsSelectionValid), typeof(bool), typeof(RemoteFileBrowser), new PropertyMetadata(false));

		/// <summary>
		/// Indicates the root item to display.
		/// </summary>
		public static readonly DependencyProperty RootItemProperty =
			DependencyProperty.Register(nameof(RootItem), typeof(RemoteItem), typeof(RemoteFileBrowser), new PropertyMetadata(null));

		/// <summary>
		/// Indicates the root name.
		/// </summary>
		public static readonly DependencyProperty RootNameProperty =
			DependencyProperty.Register(nameof(RootName), typeof(string), typeof(RemoteFileBrowser), new PropertyMetadata(string.Empty));

		/// <summary>
		/// Indicates the selected name.
		/// </summary>
		public static readonly DependencyProperty SelectedItemNameProperty =
			DependencyProperty.Register(nameof(SelectedItemName), typeof(string), typeof(RemoteFileBrowser), new PropertyMetadata(string.Empty));

		/// <summary>
		/// Indicates the selection type.
		/// </summary>
		public static readonly DependencyProperty SelectionTypeProperty =
			DependencyProperty.Register(nameof(SelectionType), typeof(BrowserSelectionType), typeof(RemoteFileBrowser), new PropertyMetadata(BrowserSelectionType.Files));

		/// <summary>
		/// Determines if a valid item is selected, if it is we temper with the selected path.
		/// </summary>
		public static readonly DependencyProperty IsSelectModeProperty =
			DependencyProperty.Register(nameof(IsSelectMode), typeof(bool), typeof(RemoteFileBrowser), new PropertyMetadata(false));

		private readonly string m_rootPath = string.Empty;

		private string m_defaultFileName;

		#endregion

		#region Constructors

		/// <summary>
		/// Creates a new RemoteFileBrowser.
		/// </summary>
		public RemoteFileBrowser(IServerInformationService explorerService, string startingFolder, string rootPath, string filter = "", string fileName = "")
		{
			ExplorerService = explorerService;
			m_rootPath = rootPath;
			m_defaultFileName = fileName;
			SelectedItemName = fileName;
			ParseFilter(filter);

			// The root must exist before LoadRoot runs. LoadRoot is async void, so it can still be
			// running after the constructor returns.
			RootItem = new RemoteServer(this)
			{
				Name = string.Empty,
				FullName = string.Empty,
				IsRoot = true
			};
			LoadRoot(startingFolder);

			InitializeComponent();
			// Sets the initial state of the OK button. CurrentFolder is usually still null here,
			// so it starts disabled.
			CheckCreationValidity();

			// Set the flow direction depending on Arabic/ other language
			FlowDirection = TLanguage.CultureFlowDirection;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets the ExplorerService of the RemoteFileModel.
		/// </summary>
		public IFileSystemExplorer ExplorerService { get; }

		/// <summary>
		/// Determines if we allow creation of folders to default to true.
		/// </summary>
		public bool AllowFolderCreation
		{
			get => (bool)GetValue(AllowFolderCreationProperty);
			set => SetValue(AllowFolderCreationProperty, value);
		}

		/// <summary>
		/// Gets or sets the CurrentFolder.
		/// </summary>
		public RemoteFolder CurrentFolder
		{
			get => (RemoteFolder)GetValue(CurrentFolderProperty);
			set => SetValue(CurrentFolderProperty, value);
		}

		/// <summary>
		/// Gets the FileFilters.
		/// </summary>
		public ObservableCollection<FileTypeItem> FileFilters { get; private set; }

		/// <summary>
		/// Indicates if that creation is possible (creation is checked when the path is changed), to default to false.
		/// </summary>
		internal bool IsSelectionValid
		{
			get => (bool)GetValue(IsSelectionValidProperty);
			set => SetValue(IsSelectionValidProperty, value);
		}

		/// <summary>
		/// Indicates the root item, if a root path is provided, it will be used as the base directory (no directories above will be visible)
		/// </summary>
		internal RemoteItem RootItem
		{
			get => (RemoteItem)GetValue(RootItemProperty);
			set => SetValue(RootItemProperty, value);
		}

		/// <summary>
		/// Indicates the default root name.
		/// </summary>
		public string RootName
		{
			get => (string)GetValue(RootNameProperty);
			set => SetValue(RootNameProperty, value);
		}

		/// <summary>
		/// Gets or sets the SelectedPath.
		/// </summary>
		public string SelectedPath { get; set; }

		/// <summary>
		/// Indicates the selected name, defaults to empty string.
		/// </summary>
		internal string SelectedItemName
		{
			get => (string)GetValue(SelectedItemNameProperty);
			set => SetValue(SelectedItemNameProperty, value);
		}

		/// <summary>
		/// Indicates the type of item which can be selected, defaults to file.
		/// </summary>
		public BrowserSelectionType SelectionType
		{
			get => (BrowserSelectionType)GetValue(SelectionTypeProperty);
			set => SetValue(SelectionTypeProperty, value);
		}

		/// <summary>
		/// Determines if a valid item is selected, if it is we temper with the selected path, defaults to false.
		/// </summary>
		public bool IsSelectMode
		{
			get => (bool)GetValue(IsSelectModeProperty);
			set => SetValue(IsSelectModeProperty, value);
		}

		/// <summary>
		/// Sets the server name.
		/// </summary>
		public string ServerName
		{
			set
			{
				if (RootItem != null)
				{
					RootItem.Name = value;
					RootName = value;
				}
			}
		}

		#endregion

		#region Callbacks

		/// <summary>
		/// Called when the CurrentFolder dependency property changed.
		/// </summary>
		private static void OnPropertyCurrentFolderChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			(d as RemoteFileBrowser)?.OnCurrentFolderChanged();
		}

		/// <summary>
		/// Called when breadcrumb SelectionChanged is fired.
		/// </summary>
		private void OnBreadcrumbsSelectionChanged(object sender, RoutedEventArgs e)
		{
			if (CurrentFolder != null)
			{
				CurrentFolder.IsExpanded2 = true;
			}
		}

		/// <summary>
		/// Called to close browser and apply action based on selection type.
		/// </summary>
		private async void OnActionButtonClick(object sender, RoutedEventArgs e)
		{
			bool saveOk = false;
			string path = null;

			if (IsSelectMode)
			{
				if (SelectionType == BrowserSelectionType.Folders)
				{
					// CurrentFolder is assumed non-null here; with no folder selected this throws
					// inside an async void handler.
					path = CurrentFolder.FullName;

					saveOk = await ExplorerService.DirectoryExistsAsync(path);
				}
				if (SelectionType == BrowserSelectionType.Files)
				{
					path = Path.Combine(CurrentFolder.FullName, SelectedItemName);
					saveOk = await ExplorerService.FileExistsAsync(path);
				}
			}
			else
			{
				//Get file path (and create file if not found)
				path = GetFilePath();
				// Save mode checks and creates the file with System.IO on the local machine, not
				// through ExplorerService, unlike the select-mode branches above.
				if (!File.Exists(path))
				{
					try
					{
						// Create returns an open stream; it is disposed at once so the file is not
						// kept locked.
						File.Create(path).Dispose();
						saveOk = File.Exists(path);
					}
					catch (DirectoryNotFoundException)
					{
						EmoMessageBox.Show(TLanguage.GetString(18872), TLanguage.GetString(18873),
							TLanguage.GetString(19), EmoMessageBoxImage.Warning);
					}
					catch (UnauthorizedAccessException)
					{
						EmoMessageBox.Show(TLanguage.GetString(18872), TLanguage.GetString(7313),
							TLanguage.GetString(19), EmoMessageBoxImage.Warning);
					}
				}
			}

			if (saveOk)
			{
				SelectedPath = path;
				DialogResult = true;
			}
		}

		/// <summary>
		/// Called when a new extension is selected, filters the files.
		/// </summary>
		private void OnFileTypeSelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			// Ignores selection changes that only remove an item, such as clearing the items
			// source.
			if (e.AddedItems.Count == 0) return;

			if (CurrentFolder != null)
			{
				CurrentFolder.FileType = (string)m_cbxFileTypeFilter.SelectedValue;
				CurrentFolder.Reload().FireAndForget();

				CheckCreationValidity();
			}
		}

		/// <summary>
		/// Called when a listbox item is clicked.
		/// </summary>
		private void OnListboxClick(object sender, MouseButtonEventArgs e)
		{
			var item = lstbox.SelectedItem as RemoteItem;
			SelectItem(item);
		}

		/// <summary>
		/// Called when a listbox item is double clicked.
		/// </summary>
		private void OnListBoxDoubleClick(object sender, MouseButtonEventArgs e)
		{
			var selectedItem = lstbox.SelectedItem;

			if (selectedItem is RemoteFolder)
			{
				CurrentFolder = (RemoteFolder)selectedItem;
			}
			else if (selectedItem is RemoteItem)
			{
				SelectItem((RemoteItem)selectedItem);
				// Passes null event args; OnActionButtonClick does not read them.
				OnActionButtonClick(sender, null);
			}
		}

		/// <summary>
		/// Called to check if the creation of new folder is possible.
		/// </summary>
		private void OnNewFolderCanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			// Folder creation is blocked in folders whose children are roots, since there is no
			// real directory to create in.
			e.CanExecute = CurrentFolder != null && !CurrentFolder.HasRootChilds;
		}

		/// <summary>
		/// Called when a new folder has to be created.
		/// </summary>
		private async void OnNewFolderExecuted(object sender, ExecutedRoutedEventArgs e)
		{
			using (var dlg = new AskValueDlg())
			{
				dlg.Initialize(ConnectionHandler);
				dlg.Title = TLanguage.GetString(6701);
				dlg.Owner = this;

				var result = dlg.ShowDialog();
				if (result != true)
					return;

				try
				{
					string folderPath = Path.Combine(CurrentFolder.FullName, dlg.Value);
					if (ExplorerService != null)
					{
						bool createDirectoryResult = await ExplorerService.CreateDirectoryAsync(folderPath);
						if (createDirectoryResult == false)
						{
							DisplayFolderAlreadyExistsMessage();
							return;
						}

						// The new folder is added locally rather than reloaded, so the tree and
						// list show it without another server round trip.
						var newFolder = new RemoteFolder(CurrentFolder, this, true) { Name = dlg.Value, FullName = folderPath };
						CurrentFolder.Children.Add(newFolder);
						CurrentFolder = newFolder;
					}
				}
				catch (Exception)
				{
					DisplayInvalidPathMessage();
				}
			}
		}

		/// <summary>
		/// Called to check if we can open a path directly.
		/// </summary>
		private void OnOpenCanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = true;
		}

		/// <summary>
		/// Called to open a specified PATH.
		/// </summary>
		private async void OnOpenExecuted(object sender, ExecutedRoutedEventArgs e)
		{
			// A null parameter becomes an empty path; FileExistsAsync then decides whether it is a
			// file.
			string path = e.Parameter == null ? string.Empty : e.Parameter.ToString();

			bool isFile = await ExplorerService.FileExistsAsync(path);
			
			if (isFile)
			{
				SelectedPath = path;
				DialogResult = true;
			}
			else
			{
				// A trailing separator is appended before navigating, so a drive such as "C:" is
				// treated as "C:\".
				NavigateToPath(PathHelper.GetPath(path));
			}
		}

		/// <summary>
		/// Called to check if refresh is possible.
		/// </summary>
		private void OnRefreshCanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = CurrentFolder != null && !CurrentFolder.IsLoading && !CurrentFolder.HasRootChilds;
		}

		/// <summary>
		/// Called to refresh folder.
		/// </summary>
		private void OnRefreshExecuted(object sender, ExecutedRoutedEventArgs e)
		{
			CurrentFolder.Reload().FireAndForget();
		}

		/// <summary>
		/// Called when selection changed on directories TreeView.
		/// </summary>
		private void OnSelectedFolderChange(object sender, RoutedPropertyChangedEventArgs<Object> e)
		{
			RemoteFolder remoteItem = m_treeview.SelectedItem as RemoteFolder;

			if (remoteItem != null)
			{
				//Check if it is a valid folder otherwise unselect it
				if (remoteItem.FullName != null)
				{
					CurrentFolder = remoteItem;
				}
				else
				{
					remoteItem.IsSelected = false;
				}

				// Changing folder resets the typed name to the default file name.
				SelectedItemName = m_defaultFileName;
			}
		}

		/// <summary>
		/// Called when the current selection is being checked and folders are being explored.
		/// </summary>
		private async void CheckCreationValidity()
		{
			bool isEnabled = CurrentFolder != null;

			if (isEnabled)
			{
				isEnabled = !await ExplorerService.FileExistsAsync(GetFilePath());
			}

			IsSelectionValid = isEnabled;
		}
		#endregion

		#region Api

		/// <summary>
		/// Allows to set a file type from the code.
		/// </summary>
		public void SelectFileType(string value)
		{
			m_cbxFileTypeFilter.SelectedValue = value;
			CheckCreationValidity();
		}

		#endregion

		#region Methods

		/// <summary>
		/// Gets the folders along the specified path, starting from the root item.
		/// </summary>
		protected static List<Object> GetCurrentFolderPath(string path, RemoteItem rootItem)
		{
			var parentPath = new List<Object>();
			List<string> pathList = PathHelper.GetPathAsList(path);

			var child = rootItem;
			// Each path part is matched case-insensitively against the children of the last match;
			// unmatched parts are skipped, so the result can be shorter than the path.
			foreach (string item in pathList)
			{
				// Casting every child to RemoteFolder throws if a file sits among the children.
				foreach (RemoteFolder remoteFolder in child.Children)
				{
					if (String.Equals(remoteFolder.Name, item, StringComparison.InvariantCultureIgnoreCase))
					{
						parentPath.Add(remoteFolder);
						child = remoteFolder;
						break;
					}
				}
			}

			return parentPath;
		}

		/// <summary>
		/// Gets item container.
		/// </summary>
		protected static TreeViewItem GetTreeViewItem(ItemsControl parent, object child, bool expandparent)
		{
			if (parent == null || child == null)
			{
				return null;
			}

			// Checks direct containers first, then recurses into each realized child; collapsed
			// branches have no containers and are not searched.
			var directTVI = parent.ItemContainerGenerator.ContainerFromItem(child) as TreeViewItem;

			if (directTVI != null)
			{
				return directTVI;
			}

			if (parent.Items.Count > 0)
			{
				foreach (object i in parent.Items)
				{
					var currentContainer = parent.ItemContainerGenerator.ContainerFromItem(i) as ItemsControl;
					var treeViewItem = GetTreeViewItem(currentContainer, child, expandparent);

					if (treeViewItem != null)
					{
						var currentTViewItem = currentContainer as TreeViewItem;
						// Uses the non-short-circuit &, so expandparent is evaluated even when the
						// cast fails; the result is the same as with &&.
						if (currentTViewItem != null & expandparent)
						{
							currentTViewItem.IsExpanded = true;
						}

						return treeViewItem;
					}
				}
			}

			return null;
		}

		/// <summary>
		/// Get the path for current folder
		/// </summary>
		protected List<Object> GetCurrentFolderPath()
		{
			var parentPath = new List<Object>();

			RemoteFolder item = CurrentFolder;
			// Walks up the parents until the root, inserting at the front so the list runs from
			// the top folder down to CurrentFolder.
			while (item != null && item != RootItem)
			{
				parentPath.Insert(0, item);
				item = item.Parent as RemoteFolder;
			}

			return parentPath;
		}

		/// <summary>
		/// Sync breadcrumbs control with current folder
		/// </summary>
		protected void SyncBreadcrumbs()
		{
			var items = GetCurrentFolderPath();
			m_breadcrumb.GoToRange(items);
		}

		/// <summary>
		/// Displays a message indicating the path is invalid.
		/// </summary>
		private void DisplayInvalidPathMessage()
		{
			EmoMessageBox.Show(TLanguage.GetString(6643), string.Empty,
				TLanguage.GetString(19), EmoMessageBoxImage.Warning);
		}

		/// <summary>
		/// Displays a message indicating the folder name already exist.
		/// </summary>
		private void DisplayFolderAlreadyExistsMessage()
		{
			EmoMessageBox.Show(TLanguage.GetString(10804), string.Empty,
				TLanguage.GetString(19), EmoMessageBoxImage.Warning);
		}

		/// <summary>
		/// Expand the treeviews, and returns last itemcontrol.
		/// </summary>
		private async Task<ItemsControl> ExpandTreeViewItems(ItemsControl parent, List<Object> selectedPathDirectories, RemoteFolder child, bool expandparent)
		{
			if (selectedPathDirectories != null && selectedPathDirectories.Count > 0)
			{
				var directory = selectedPathDirectories[0];
				// Container lookups and expansion have to run on the UI thread.
				await TaskEx.SwitchToThread(Dispatcher);
				var currentTvi = parent.ItemContainerGenerator.ContainerFromItem(directory) as TreeViewItem;

				if (currentTvi != null && child != directory)
				{
					currentTvi.IsExpanded = true;
					// Forces layout so the children of the just expanded node get containers
					// before the next level is looked up.
					m_treeview.UpdateLayout();
					// Removes the processed level from the caller's list; the list is consumed as
					// the recursion goes deeper.
					selectedPathDirectories.Remove(directory);
					var found = await ExpandTreeViewItems(currentTvi, selectedPathDirectories, child, expandparent);
					return found;
				}
				if (child == directory)
				{
					return currentTvi;
				}
			}

			return parent;
		}

		/// <summary>
		/// Expand the treeviews, and returns last itemcontrol.
		/// </summary>
		private async Task<ItemsControl> ExpandTreeViewItems(ItemsControl parent, RemoteItem firstParentChildItem, RemoteFolder child, bool expandparent)
		{
			if (parent == null || child == null || firstParentChildItem == null)
			{
				return null;
			}

			if (child.FullName != null)
			{
				var selectedPathDirectories = GetCurrentFolderPath(child.FullName, firstParentChildItem);
				var expanded = await ExpandTreeViewItems(parent, selectedPathDirectories, child, expandparent);
				return expanded;
			}

			return null;
		}

		/// <summary>
		/// Must be called if the last opened path was not null, ie. the user already used this dialog.
		/// </summary>
		private async void LoadRoot(string startingFolder)
		{
			try
			{
				if (!string.IsNullOrEmpty(m_rootPath))
				{

					// When a root path exists on the server, the tree is rooted there and nothing
					// above it is shown.
					if (await ExplorerService.DirectoryExistsAsync(m_rootPath))
					{
						var items = PathHelper.GetPathAsList(m_rootPath);
						await TaskEx.SwitchToThread(Dispatcher);
						RootItem.LoadRoot(items);

					}
				}

				bool isStartingFolderValid = false;
				// Walks up the parents of the starting folder until one exists, the root path is
				// reached, or nothing is left. GetDirectoryName returns null at a drive root,
				// which also ends the loop.
				do
				{
					isStartingFolderValid = await ExplorerService.DirectoryExistsAsync(startingFolder);
					if (!isStartingFolderValid)
					{
						try
						{
							startingFolder = Path.GetDirectoryName(startingFolder);
						}
						catch (Exception)
						{
							startingFolder = string.Empty;
						}
					}
				}
				while (!isStartingFolderValid && startingFolder != m_rootPath && !string.IsNullOrEmpty(startingFolder));

				await TaskEx.SwitchToThread(Dispatcher);

				if (!string.IsNullOrEmpty(startingFolder))
				{
					if (isStartingFolderValid)
					{
						NavigateToPath(startingFolder);
					}
					else
					{
						DisplayInvalidPathMessage();
						RootItem.LoadChildren().FireAndForget();
					}
				}
				else
				{
					RootItem.LoadChildren().FireAndForget();
				}
			}
			catch
			{

			}
		}

		/// <summary>
		/// Called when a new path is provided programmatically.
		/// </summary>
		private async void NavigateToPath(string path)
		{
			// Cancel expansion of previous directory
			if (string.IsNullOrEmpty(path))
			{
				if (CurrentFolder != null)
				{
					CurrentFolder.IsExpanded = false;
				}
				CurrentFolder = null;
				return;
			}

			var isValid = await ExplorerService.DirectoryExistsAsync(path);
			// Paths outside the root path are refused. Contains is a substring test, so the root
			// may appear anywhere in the path.
			if (!isValid || !path.Contains(m_rootPath))
			{
				DisplayInvalidPathMessage();
				return;
			}

			var items = PathHelper.GetPathAsList(path);
			// Loads and expands the tree one path part at a time; CurrentFolder is set only when
			// that loading finishes.
			RootItem.LoadChildren(items).FireAndForget();
		}

		/// <summary>
		/// Called when the current folder was changed.
		/// </summary>
		private async void OnCurrentFolderChanged()
		{
			await TaskEx.SwitchToThread(Dispatcher);

			if (CurrentFolder != null)
			{
				// A new folder takes the filter currently selected in the combo box.
				CurrentFolder.FileType = (string)m_cbxFileTypeFilter.SelectedValue;
			}
			SelectItem(CurrentFolder);

			if (CurrentFolder == null) return;

			CurrentFolder.IsSelected = true;

			// Children start loading before the breadcrumbs are synced so both happen together;
			// tree expansion waits for the load because containers need the children.
			var t = CurrentFolder.LoadChildren();

			//Sync breadcrumbs with tree selection
			SyncBreadcrumbs();

			await t;

			//Try to drill down the items 
			ItemsControl currentContainer = await ExpandTreeViewItems(m_treeview, RootItem, CurrentFolder, true);

			currentContainer?.BringIntoView();
		}

		/// <summary>
		/// Called when a new item from file list is selected.
		/// </summary>
		private async void SelectItem(RemoteItem item)
		{
			var isItemValid = item != null && !item.IsRoot &&
							((item is RemoteFile && SelectionType == BrowserSelectionType.Files) ||
							 (item is RemoteFolder && BrowserSelectionType.Folders == SelectionType));

			SelectedItemName = isItemValid ? item.Name : m_defaultFileName;

			// For a valid item the OK button depends on the folder existing; otherwise it is
			// enabled only when the composed file path does not exist yet.
			var isEnabled = isItemValid
				? await ExplorerService.DirectoryExistsAsync(CurrentFolder.FullName)
				: !await ExplorerService.FileExistsAsync(GetFilePath());

			IsSelectionValid = isEnabled;
			IsSelectMode = isItemValid;
		}

		/// <summary>
		/// Gets the current file path in string format to allow saving modifications.
		/// </summary>
		private string GetFilePath()
		{
			if (CurrentFolder == null)
			{
				return string.Empty;
			}

			// Drops the first character of the filter value, so "*.txt" gives ".txt". A filter of
			// "*.*" gives ".*", which holds a wildcard and so is not appended.
			string extension = CurrentFolder.FileType?.Remove(0, 1) ?? string.Empty;
			if (extension.Contains("*")) extension = string.Empty;
			return Path.Combine(CurrentFolder.FullName, SelectedItemName + extension);
		}

		/// <summary>
		/// Called when a key is pressed in the directories TreeView.
		/// </summary>
		private void Treeview_OnKeyDown(object sender, KeyEventArgs e)
		{
		}

		/// <summary>
		/// Parses the many filters into individual FileType objects.
		/// </summary>
		private void ParseFilter(string filter)
		{
			FileFilters = new ObservableCollection<FileTypeItem>();

			if (string.IsNullOrEmpty(filter))
			{
				FileFilters.Add(new FileTypeItem(TLanguage.GetString(1999), "*.*"));
				return;
			}

			var filters = filter.Split('|');
			for (int i = 0; i < filters.Length; i += 2)
			{
				// Filter text is read as name|pattern pairs; an odd count of parts makes filters[i
				// + 1] go out of range.
				FileFilters.Add(new FileTypeItem(filters[i], filters[i + 1]));
			}
		}

		#endregion
	}
}
