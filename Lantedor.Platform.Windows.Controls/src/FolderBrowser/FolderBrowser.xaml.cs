/*
 * Implements a modal folder picker rooted at a fixed path, with a lazily loaded Folder tree. The
 * root Folder sits under an invisible dummy parent, so the root itself appears as a tree node.
 * Selecting a node loads its children and makes it CurrentFolder. From there the user can create a
 * subfolder (with a non-clashing default name) or delete the folder recursively. When a starting
 * folder under the root is given, a background task walks the path one segment at a time and waits
 * for each child to appear. The task marshals expansion and the final selection back to the UI
 * thread.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Sentinel.Resources;
using Lantedor.Sentinel.Common.Enumerations;
using Lantedor.Windows.Controls;

namespace Lantedor.Platform.Windows.Controls.FolderBrowser
{
    using Images = Lantedor.Sentinel.Common.Enumerations.Images;
    using Directory = System.IO.Directory;
    /// <summary>
    ///     Interaction logic for FolderBrowser.xaml
    /// </summary>
    public partial class FolderBrowser : OnlineWindow
    {
        public static readonly DependencyProperty CurrentFolderProperty =
            DependencyProperty.Register("CurrentFolder", typeof(Folder), typeof(FolderBrowser),
                new PropertyMetadata(null));

        public static readonly DependencyProperty DummyRootFolderProperty =
            DependencyProperty.Register("DummyRootFolder", typeof(Folder), typeof(FolderBrowser),
                new PropertyMetadata(null));

        public static readonly DependencyProperty RootFolderProperty =
            DependencyProperty.Register("RootFolder", typeof(Folder), typeof(FolderBrowser), new PropertyMetadata(null)
            );

        public FolderBrowser(string rootPath, IWorkspace workspace, string startingFolder = null)
        {
            Workspace = workspace;

            // The null-path dummy exists only to hold RootFolder in a Children collection, so the
            // TreeView can bind to a list that shows the root as a node.
            DummyRootFolder = new Folder(null, null);
            RootFolder = new Folder(rootPath, ImageProvider.GetImageSource(Images.SmallImage.Folder))
            {
                Name = TLanguage.GetString(10171)
            };

            DummyRootFolder.Children.Add(RootFolder);
            // Children are loaded and the root is selected and expanded before
            // InitializeComponent, so the tree shows them on first display.
            RootFolder.LoadChildren();
            CurrentFolder = RootFolder;
            RootFolder.IsSelected = true;
            RootFolder.IsExpanded = true;

            InitializeComponent();
            FlowDirection = TLanguage.CultureFlowDirection;

            // Navigation runs only for a path strictly below rootPath (case-insensitive prefix,
            // not equal). Example: root C:\Data with start C:\Data\A\B navigates, while start
            // C:\Data or D:\X does not.
            if (!string.IsNullOrWhiteSpace(startingFolder) &&
                startingFolder.StartsWith(rootPath, StringComparison.InvariantCultureIgnoreCase) &&
                !string.Equals(rootPath, startingFolder, StringComparison.InvariantCultureIgnoreCase))
            {
                NavigateToFolder(startingFolder);
            }
        }
        public Folder CurrentFolder
        {
            get => (Folder)GetValue(CurrentFolderProperty);
            set => SetValue(CurrentFolderProperty, value);
        }

        private Folder DummyRootFolder
        {
            get => (Folder)GetValue(DummyRootFolderProperty);
            set => SetValue(DummyRootFolderProperty, value);
        }

        private Folder RootFolder
        {
            get => (Folder)GetValue(RootFolderProperty);
            set => SetValue(RootFolderProperty, value);
        }

        private IWorkspace Workspace { get; }

        /// <summary>
        /// Rejects names that begin with a dot or contain any of / \ : * ? " &lt; &gt; | or a tab.
        /// The input dialog uses it to block invalid names.
        /// </summary>
        private readonly string m_invalidFolderChars = "(^([\\.]))|([\\/\\\\\\:\\*\\?\"\\<\\>\\|\t])";

        /// <summary>
        /// Shared by successive steps of NavigateToFolder: each step resets it, and the
        /// CollectionChanged handler sets it once the awaited child appears.
        /// </summary>
        private readonly ManualResetEvent m_manualResetEvent = new ManualResetEvent(false);

        private void OnButtonCreateNewFolderClick(object sender, RoutedEventArgs e)
        {
            DirectoryInfo newDir = CreateNewFolder();
            if (newDir != null && newDir.Exists)
            {
                // The new node is added to the tree directly, without reloading the parent, then
                // expanded and selected so the user sees it immediately.
                Folder newFolder = new Folder(newDir.FullName, null);
                CurrentFolder.AddChild(newFolder);
                CurrentFolder.IsExpanded = true;
                newFolder.IsSelected = true;
            }
        }

        private void OnButtonSelectClick(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }

        private void OnKeyUp(object sender, KeyEventArgs e)
        {
            // Only folders with a Parent can be deleted this way, which excludes any node without
            // one. The user must also confirm Yes in the prompt.
            if (e.Key == Key.Delete &&
                CurrentFolder?.Parent != null &&
                EmoMessageBox.Show(TLanguage.GetString(13495), string.Empty, TLanguage.GetString(1007),
                    TLanguage.GetString(1967), EmoMessageBoxImage.Question, EmoMessageBoxInput.YesNo).Input == EmoMessageBoxInput.Yes)
            {
                try
                {
                    // Deletes recursively on disk first; the tree node is removed only if that
                    // succeeds, because an exception skips the Remove call.
                    Directory.Delete(CurrentFolder.Path, true);
                    CurrentFolder.Parent.Children?.Remove(CurrentFolder);
                }
                catch (Exception ex)
                {
                    EmoMessageBox.Show(TLanguage.GetString(6876),
                        ex.Message, TLanguage.GetString(25), EmoMessageBoxImage.Error);
                }
            }
        }

        private void OnSelectedFolderChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            Folder newFolder = m_treeView.SelectedItem as Folder;
            // Children are loaded when a node is selected, unless a load is already in progress.
            if (newFolder != null && newFolder.IsLoadingChildren == false)
            {
                newFolder.LoadChildren();
            }
            CurrentFolder = newFolder;
        }

        public static string GenerateIndexedFolderName(string defaultFileName, string parentDirectoryPath, List<string> existingNames)
        {
            DirectoryInfo dirInfo = new DirectoryInfo(parentDirectoryPath);
            // A missing parent means nothing can clash, so the default name comes back unchanged.
            if (!dirInfo.Exists) { return defaultFileName; }
            IEnumerable<DirectoryInfo> dirs = dirInfo.EnumerateDirectories();
            List<string> existingFileNames = dirs.Select(dir => dir.Name).ToList();

            // The regex recognises names that already end in a parenthesised number such as
            // "Folder(3)", so CheckRegex increments that number instead of appending another
            // suffix.
            return GenerateIndexedName(defaultFileName, existingFileNames, existingNames, "^.*\\([0-9]+\\)$");
        }

        public DirectoryInfo CreateNewFolder()
        {
            DirectoryInfo folder = null;
            // If the current folder no longer exists on disk, it is recreated first. Failure shows
            // an error and returns null.
            DirectoryInfo dirInfo = new DirectoryInfo(CurrentFolder.Path);
            if (!dirInfo.Exists)
            {
                try
                {
                    dirInfo = Directory.CreateDirectory(CurrentFolder.Path);
                }
                catch (Exception)
                {
                    EmoMessageBox.Show(TLanguage.GetString(11847),
                        dirInfo.FullName, TLanguage.GetString(2322), EmoMessageBoxImage.Error);
                    return null;
                }
            }
            IEnumerable<DirectoryInfo> dirs = dirInfo.GetDirectories();
            // This listing is taken before the dialog opens, and the duplicate check further down
            // compares only against it.
            List<DirectoryInfo> directories = new List<DirectoryInfo>(dirs);
            string defaultFolderName = GenerateIndexedFolderName(TLanguage.GetString(10142),
                dirInfo.FullName, new List<string>());

            InputDlg newFolderDlg = new InputDlg
            {
                InputText = defaultFolderName,
                LabelText = TLanguage.GetString(7895),
                InvalidRegex = new Regex(m_invalidFolderChars),
                CheckBoxLabelText = TLanguage.GetString(10666),
                IsCheckboxShown = false,
                Owner = this
            };
            newFolderDlg.Initialize(Workspace);
            newFolderDlg.ShowDialog();

            if (newFolderDlg.DialogResult.HasValue && newFolderDlg.DialogResult.Value)
            {
                // Trailing dots are trimmed, so "Reports..." becomes "Reports". The name is then
                // compared case-insensitively with the existing subfolders.
                string folderNameToCreate = newFolderDlg.InputText.TrimEnd('.');
                bool shouldCreateFolder = true;
                foreach (DirectoryInfo dir in directories)
                {
                    if (dir.Name.EqualsIgnoreCase(folderNameToCreate))
                    {
                        shouldCreateFolder = false;
                        break;
                    }
                }

                if (shouldCreateFolder)
                {
                    try
                    {
                        folder = dirInfo.CreateSubdirectory(folderNameToCreate);
                    }
                    catch (Exception ex)
                    {
                        EmoMessageBox.ShowException(ex);
                    }
                }
                else
                {
                    EmoMessageBox.Show(TLanguage.GetString(10804), string.Empty,
                    TLanguage.GetString(2322), EmoMessageBoxImage.Warning);
                }
            }

            // Returns null when the dialog is cancelled, the name already exists, or creation
            // throws; otherwise returns the new directory.
            return folder;
        }

        private static void CheckRegex(string existingFileName, ref string newFileName, string regex)
        {
            if (Regex.IsMatch(existingFileName, regex))
            {
                // Only the last "(n)" group is incremented: a failed NextMatch has Index 0, so
                // previousIsSpace is true only for the final match. Example: "A(1)(4)" becomes
                // "A(1)(5)". Non-numeric text cannot reach int.Parse, because the pattern only
                // matches digits.
                newFileName =
                    Regex.Replace(newFileName, @"\([0-9]+\)",
                        match =>
                        {
                            var previousIsSpace = match.NextMatch().Index == 0;
                            var oldNumber = match.Value.Substring(1, match.Value.Length - 2);
                            var number = int.Parse(oldNumber);
                            number++;

                            return previousIsSpace ? $"({number})": match.Value;
                        });
            }
            else
            {
                // A name without a trailing "(n)" gets "(1)", so "New folder" becomes "New
                // folder(1)".
                newFileName += @"(1)";
            }
        }

        /// <summary>
        /// Repeats until the candidate clashes with nothing. It first checks existingFileNames
        /// (same base name and same extension), then existingNames (same base name only). Each
        /// clash rewrites the candidate and restarts the scan. Example: with "New folder" and "New
        /// folder(1)" present, the candidate goes "New folder", then "New folder(1)", then "New
        /// folder(2)", which is returned.
        /// </summary>
        private static string GenerateIndexedName(string defaultFileName, List<string> existingFileNames, List<string> existingNames, string regex)
        {
            string extension = Path.GetExtension(defaultFileName);
            string fileNameWithoutExtension = Path.GetFileNameWithoutExtension(defaultFileName);
            var done = false;
            while (!done)
            {                
               done = true;
                foreach (string existingFileName in existingFileNames)
                {
                    string fileExtension = Path.GetExtension(existingFileName);
                    if (fileNameWithoutExtension == Path.GetFileNameWithoutExtension(existingFileName) && fileExtension.Equals(extension))
                    {
                        CheckRegex(existingFileName, ref fileNameWithoutExtension, regex);                               
                        done = false;
                        break;
                    }
                }

                if (done)
                {
                    foreach (string name in existingNames)
                    {
                        if (fileNameWithoutExtension == Path.GetFileNameWithoutExtension(name))
                        {
                            CheckRegex(name, ref fileNameWithoutExtension, regex);                                
                            done = false;
                            break;
                        }
                    }
                }
            }

            return fileNameWithoutExtension + extension;
        }

        private void NavigateToFolder(string path)
        {
            if (!Directory.Exists(path))
            {
                EmoMessageBox.Show(TLanguage.GetString(11042).Replace("{0}", path),
                    string.Empty, TLanguage.GetString(25), EmoMessageBoxImage.Error);
                return;
            }

            // Strips the root prefix and splits on backslashes into the remaining segments.
            // Example: root C:\Data with C:\Data\A\B gives ["A", "B"]. The constructor guarantees
            // at least one segment.
            var splitPaths = path.Replace(RootFolder.Path, "").Split(new[] { '\\' }, StringSplitOptions.RemoveEmptyEntries)
                .ToList();

            var parent = RootFolder;
            parent.IsExpanded = true;

            // Runs off the UI thread because each step may block for up to ten seconds waiting for
            // children to load.
            Task.Run(() =>
            {
                do
                {
                    m_manualResetEvent.Reset();
                    // A snapshot of Children is searched, so the collection can change while the
                    // lookup runs.
                    var child = parent.Children.ToList().FirstOrDefault(x =>
                        string.Equals(x.Name, splitPaths.First(), StringComparison.InvariantCultureIgnoreCase));
                    NotifyCollectionChangedEventHandler handle = null;
                    try
                    {
                        // When the child is not present yet, a handler on the parent's Children
                        // watches added items for the name. It sets the event when the name
                        // appears, and the task waits on that event for at most ten seconds.
                        if (child is null)
                        {
                            handle = (sender, args) =>
                            {
                                foreach (Folder folder in args.NewItems)
                                {
                                    if (string.Equals(folder.Name, splitPaths.First(),
                                        StringComparison.InvariantCultureIgnoreCase))
                                    {
                                        child = folder;
                                        parent.Children.CollectionChanged -= handle;
                                        m_manualResetEvent.Set();
                                        return;
                                    }
                                }
                            };
                            parent.Children.CollectionChanged += handle;
                            m_manualResetEvent.WaitOne(TimeSpan.FromSeconds(10));
                        }
                    }
                    finally
                    {
                        // Always unsubscribes, whether the handler fired, the wait timed out, or
                        // the child was found without waiting. Removing a null or already removed
                        // handler does nothing.
                        parent.Children.CollectionChanged -= handle;
                    }

                    child.LoadChildren();

                    // Only intermediate folders are expanded; the last segment is selected
                    // instead, after the loop.
                    if (splitPaths.Count > 1)
                    {
                        Dispatcher.Invoke(() => { child.IsExpanded = true; });
                    }

                    parent = child;
                    splitPaths.RemoveAt(0);
                } while (splitPaths.Count > 0);

                // Selection goes through the Dispatcher because the Folder nodes are bound to UI
                // elements.
                Dispatcher.Invoke(() => { parent.IsSelected = true; });
            });
        }
    }
}
