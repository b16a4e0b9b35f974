/*
 * A tree node for a remote folder that loads its subfolders and files on demand from
 * RemoteFileExplorer. Subfolders go into both Children and Content, and files go into Content
 * only. LoadChildren lets one load run at a time by checking a flag under a lock. It switches to
 * the dispatcher thread before touching the collections, and it keeps LoadingCountdown raised
 * while the fetch runs so IsLoading can show progress. Once subfolders are added,
 * PreloadSubdirectories takes the first name of a stored path and loads the matching child with
 * the rest, so a nested folder gets expanded and selected. LoadRoot builds a chain of folders from
 * names without any remote query.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using Lantedor.Diagnostics.Logging;
using Lantedor.Sentinel.Common.Enumerations;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Interfaces.Services;
using Lantedor.Threading.Tasks;
using Task = System.Threading.Tasks.Task;

namespace Lantedor.Platform.Windows.Controls.RemoteBrowser
{
    using Images = Lantedor.Sentinel.Common.Enumerations.Images;
    public class RemoteFolder : RemoteItem
    {
        /// <summary>
        /// A counter rather than a flag, so nested loading scopes such as Reload wrapping
        /// LoadChildren can overlap. It is 0 by default.
        /// </summary>
        public static readonly DependencyProperty LoadingCountdownProperty = DependencyProperty.Register("LoadingCountdown", typeof(int), typeof(RemoteFolder), new PropertyMetadata(0));
        private string m_fileType;
        private bool m_hasFileTypeChanged;
        /// <summary>
        /// The remaining folder names to expand. The list is kept by reference and shortened as
        /// PreloadSubdirectories walks down.
        /// </summary>
        private List<string> m_path;
        private bool m_isLoadChildrenInitiated;

        public int LoadingCountdown
        {
            get { return (int)GetValue(LoadingCountdownProperty); }
            internal set { SetValue(LoadingCountdownProperty, value); }
        }

        public override string ToString()
        {
            return Name;
        }

        public bool IsLoading
        {
            get { return LoadingCountdown > 0; }
        }

        public RemoteFolder(RemoteItem parent, IRemoteFileBrowser owner, bool mayHaveChilds) : base(parent, owner, mayHaveChilds)
        {
            Image = ImageProvider.GetImageSource(Images.SmallImage.Folder);
            ItemType = "Folder";
        }

        public override Task LoadChildren()
        {
            return LoadChildren(null);
        }

        public override async Task LoadChildren(List<string> path)
        {
            var proceed = false;
            lock (this)
            {
                if (path != null)
                {
                    // A non-null path replaces the stored one even when this call ends up not
                    // loading.
                    m_path = path;
                }
                // A load starts only when the placeholder child is still present or FileType has
                // changed, and no load is already running. The check and the flag update share one
                // lock, so two callers cannot both start.
                proceed = (m_hasFileTypeChanged || HasDummyChild) && !m_isLoadChildrenInitiated;

                if (proceed)
                {
                    m_isLoadChildrenInitiated = true;
                    // Clearing the flag before the fetch means a FileType change made during the
                    // load lets a later call load again.
                    m_hasFileTypeChanged = false;
                }
            }

            if (proceed)
            {
                // The collections are touched only on the dispatcher thread, so the switch must
                // come before they are cleared.
                await TaskEx.SwitchToThread(Dispatcher);
                Children.Clear();
                Content.Clear();

                using (CreateLoadingScope())
                {
                    var currentPath = PathHelper.GetPath(FullName);

                    try
                    {
                        var filterOnlyFiles = Owner.SelectionType == RemoteFileBrowser.BrowserSelectionType.Files;
                        var entries = await RemoteFileExplorer.GetFileSystemEntriesAsync(currentPath, true, filterOnlyFiles);

                        var list = entries.OfType<FileItemInfo>().ToList();
                        // Files are added before subfolders, and SetSubFiles filters them by
                        // FileType.
                        SetSubFiles(list, path);

                        var subList = entries.OfType<DirectoryItemInfo>().ToList();
                        // Awaited inside the loading scope, so the preload of nested folders still
                        // counts as loading.
                        await SetSubdirectories(subList);
                    }
#pragma warning disable S2486 // Generic exceptions should not be ignored
                    catch (Exception)
                    {
                        // Ignore exceptions raised by a bad path.
                    }
#pragma warning restore S2486
                }
            }

            // Runs whether or not this call loaded, and also after a load whose errors were
            // swallowed, so the folder can be loaded again.
            lock (this)
            {
                m_isLoadChildrenInitiated = false;
            }
        }

        /// <summary>
        /// Builds one folder per name without asking the remote side. With FullName "X" and items
        /// ["a","b"], it creates X\a, marked root and selected, and then X\a\b beneath it. The
        /// caller's list is emptied along the way.
        /// </summary>
        public override void LoadRoot(List<string> items)
        {
            if (items == null || items.Count <= 0)
                return;

            Children.Clear();
            Content.Clear();
            HasRootChilds = true;

            var newFolder = new RemoteFolder(this, Owner, false)
            {
                Name = items[0],
                FullName = FullName + Path.DirectorySeparatorChar + items[0],
                IsRoot = true,
                IsSelected =  true
            };
            items.RemoveAt(0);

            Children.Add(newFolder);
            newFolder.LoadRoot(items);
        }

        /// <summary>
        /// With no names left, this folder is the target and gets selected. Otherwise it finds a
        /// child folder whose name equals the first entry, ignoring case. For ["Data","Logs"] it
        /// selects and expands this folder and calls Data.LoadChildren(["Logs"]). If no child
        /// matches, nothing more happens.
        /// </summary>
        protected async Task PreloadSubdirectories(List<string> path)
        {
            if (path == null || path.Count <= 0)
            {
                IsSelected = true;
                return;
            }

            foreach (var item in Children)
            {
                if (!String.Equals(path[0], item.Name, StringComparison.OrdinalIgnoreCase))
                    continue;

                var folder = item as RemoteFolder;
                if (folder == null)
                    continue;

                await TaskEx.SwitchToThread(Dispatcher);
                // The entry is removed before the recursive call, so the shared list shrinks by
                // one level at each step.
                path.RemoveAt(0);
                IsSelected = true;
                IsExpanded2 = true;
                await folder.LoadChildren(path);
                break;
            }
        }

        /// <summary>
        /// Putting the placeholder child back makes HasDummyChild true, so LoadChildren loads
        /// again. The outer scope keeps LoadingCountdown above zero for the whole reload.
        /// </summary>
        public virtual async Task Reload()
        {
            await TaskEx.SwitchToThread(Dispatcher);
            using (CreateLoadingScope())
            {
                Children.Clear();
                Content.Clear();
                Children.Add((RemoteFolder)DummyChild);
                await LoadChildren();
            }
        }

        public string FileType
        {
            get { return m_fileType; }
            set
            {
                // Only a real change marks the folder for reloading, and assigning the same value
                // does nothing.
                if (m_fileType != value)
                {
                    m_fileType = value;
                    m_hasFileTypeChanged = true;
                }
            }
        }

        private async Task SetSubdirectories(List<DirectoryItemInfo> directoryList)
        {
            await TaskEx.SwitchToThread(Dispatcher);

            foreach(var item in directoryList)
            {
                if ((item.Attributes & FileAttributes.System) == FileAttributes.System)
                    continue;

                // New subfolders are created with mayHaveChilds true so they can be expanded
                // later.
                var newFolder = new RemoteFolder(this, Owner, true)
                {
                    Name = item.Name,
                    FullName = item.FullName
                };

                Children.Add(newFolder);
                Content.Add(newFolder);
            }
            // Asks WPF to requery command states, since the folder contents have changed.
            CommandManager.InvalidateRequerySuggested();

            await PreloadSubdirectories(m_path);
        }

        protected override void SetSortingName()
        {
            // The "0" prefix puts folder names ahead of sorting names that start with a higher
            // character.
            SortingName = "0" + this.Name;
        }

        protected void SetSubFiles(IEnumerable<FileItemInfo> list, List<string> path)
        {
            var regex = GetRegex(FileType);

            foreach (var item in list)
            {
                // Hidden files are skipped, and the FileType regex is tested against the extension
                // only, such as ".txt".
                if ((item.Attributes & FileAttributes.Hidden) == FileAttributes.Hidden)
                    continue;

                if (regex != null && !regex.IsMatch(item.Extension))
                    continue;

                var newItem = new RemoteFile(this, Owner)
                {
                    Name = item.Name,
                    FullName = item.FullName,
                    Size = item.Length,
                    ItemType = item.Extension,
                    Image = ImageProvider.GetFileExtensionIcon("a" + item.Extension)
                };
                Content.Add(newItem);
            }
            CommandManager.InvalidateRequerySuggested();
        }

        /// <summary>
        /// "*.kml" splits into "*" and "kml" and gives "^(?i).*\.(kml)$". That pattern matches the
        /// extension ".kml" because ".*" can match nothing. A pattern without exactly one dot gives
        /// "^(?i)$", which matches only an empty string. A list such as "*.kml;*.kmz" joins the
        /// patterns of its parts with "|".
        /// </summary>
        private static Regex GetRegex(string fileType)
        {
            if (string.IsNullOrEmpty(fileType))
                return null;

            // A list such as "*.kml;*.kmz" matches any of its patterns.
            if (fileType.Contains(";"))
                return new Regex(string.Join("|", fileType.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).Select(type => GetRegex(type.Trim()))));

            var builder = new StringBuilder();
            builder.Append("^");
            builder.Append("(?i)");

            var types = fileType.Split('.');
            if (types.Length == 2)
            {
                if (types[0] == "*")
                {
                    builder.Append(".*");
                }
                else
                {
                    builder.Append("(" + types[0] + ")");
                }

                builder.Append(@"\.");

                if (types[1] == "*")
                {
                    builder.Append(".*");
                }
                else
                {
                    builder.Append("(" + types[1] + ")");
                }
            }

            builder.Append("$");

            return new Regex(builder.ToString());
        }

        /// <summary>
        /// Raises the count now and lowers it when the returned object is disposed, so callers wrap
        /// the work in using.
        /// </summary>
        private IDisposable CreateLoadingScope()
        {
            ++LoadingCountdown;
            return new AnonymousDisposable(() => --LoadingCountdown);
        }
    }
}
