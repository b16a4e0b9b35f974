using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using Lantedor.Sentinel.Common.Enumerations;
using Lantedor.Sentinel.Resources;
using Lantedor.Windows.Controls;

namespace Lantedor.Platform.Windows.Controls.FolderBrowser
{
    using Images = Lantedor.Sentinel.Common.Enumerations.Images;
    /// <summary>
    /// A folder.
    /// </summary>
    public class Folder : DependencyObject
    {
        #region Fields

        /// <summary>
        /// True if we are loading the children.
        /// </summary>
        public bool IsLoadingChildren;

        public static readonly DependencyProperty IsExpandedProperty =
           DependencyProperty.Register("IsExpanded", typeof(bool), typeof(Folder));

        public static readonly DependencyProperty IsSelectedProperty =
            DependencyProperty.Register("IsSelected", typeof(bool), typeof(Folder));

        private bool m_loadedChildren;
        private string m_path;
        #endregion

        #region Properties
        /// <summary>
        /// The children of this folder.
        /// </summary>
        public ObservableCollection<Folder> Children { get; private set; }

        /// <summary>
        /// The image of the folder
        /// </summary>
        public ImageSource Image { get; set; }

        /// <summary>
        /// Whether the folder is expanded or not
        /// </summary>
        public bool IsExpanded
        {
            get => (bool)GetValue(IsExpandedProperty);
            set => SetValue(IsExpandedProperty, value);
        }

        /// <summary>
        /// Whether the folder is selected or not
        /// </summary>
        public bool IsSelected
        {
            get => (bool)GetValue(IsSelectedProperty);
            set => SetValue(IsSelectedProperty, value);
        }

        /// <summary>
        /// The name of the folder.
        /// </summary>
        public string Name { get; internal set; }

        /// <summary>
        /// The parent folder.
        /// </summary>
        public Folder Parent { get; private set; }

        /// <summary>
        /// The full physical path of the folder.
        /// </summary>
        public string Path
        {
            get
            {
                // Computed once and cached; a child built through AddChild with a null path gets
                // its path from the parent chain.
                return m_path ?? (m_path = GetPath());
            }

            private set => m_path = value;
        }
        #endregion

        /// <summary>
        /// Creates a folder with the given path and image.
        /// </summary>
        /// <param name="path">The path of the folder.</param>
        /// <param name="image">The image of the folder.</param>
        public Folder(string path = null, ImageSource image = null)
        {
            Image = image ?? ImageProvider.GetImageSource(Images.SmallImage.OpenFolder);
            // Takes the text after the last backslash: "C:\Data\Logs" gives "Logs", and a trailing
            // backslash as in "C:\" gives an empty name.
            Name = path?.Split('\\').Last();
            Path = path;

            Children = new ObservableCollection<Folder>();
        }

        #region Methods

        /// <summary>
        /// Adds a child to this folder.
        /// </summary>
        /// <param name="folder">The folder.</param>
        public void AddChild(Folder folder)
        {
            Children.Add(folder);
            // Parent must be set for GetPath to build the path from the ancestors.
            folder.Parent = this;
        }

        /// <summary>
        /// Loads the children of this folder.
        /// </summary>
        public void LoadChildren()
        {
            // Fire-and-forget on the thread pool; exceptions are not observed and the caller
            // cannot await completion.
            Task.Run(async () => await LoadChildrenAsync());
        }

        /// <summary>
        /// Reloads the children of this directory.
        /// </summary>
        public async Task<bool> ReLoadChildren()
        {
            // Clearing and resetting the flag lets LoadChildrenAsync enumerate again; a load
            // already in progress still makes it return false at once.
            Children.Clear();
            m_loadedChildren = false;
            var result = await LoadChildrenAsync();
            return result;
        }

        private static string GetPath(Folder folder)
        {
            if (folder.Parent != null)
            {
                // Recursively joins the ancestors' paths and caches the result on every folder on
                // the way, for example a parent "C:\Data" with the name "Logs" gives
                // "C:\Data\Logs".
                folder.Path = System.IO.Path.Combine(GetPath(folder.Parent), folder.Name);
            }

            return folder.Path;
        }

        /// <summary>
        /// Gets the path of this folder.
        /// </summary>
        private string GetPath()
        {
            return GetPath(this);
        }

        /// <summary>
        /// Loads the children of this folder.
        /// </summary>
        private async Task<bool> LoadChildrenAsync()
        {
            // Guards against loading twice, but the flag is a plain field with no lock, so two
            // concurrent callers can both pass it.
            if (!m_loadedChildren && !IsLoadingChildren)
            {
                IsLoadingChildren = true;

                IEnumerable<string> directories = null;
                try
                {
                    // Enumeration is lazy, so access errors on the folder can surface in the
                    // foreach loop below instead of here, and there they are not caught.
                    directories = System.IO.Directory.EnumerateDirectories(Path);
                }
                catch (UnauthorizedAccessException exception)
                {
                    await Dispatcher.InvokeAsync(() => EmoMessageBox.ShowException(exception));
                }

                if (directories != null)
                {
                    foreach (var directory in directories)
                    {
                        // Children is bound to the UI, so it is changed only on the dispatcher
                        // thread.
                        Dispatcher.Invoke(() =>
                        {
                            Children.Add(new Folder
                            {
                                Name = directory.Split('\\').Last(),
                                Parent = this,
                                Path = directory
                            });
                        });
                    }
                }

                if (Children != null)
                {
                    // Loads one more level ahead, so expand arrows show correctly; the snapshot
                    // keeps the loop working while Children changes.
                    foreach (var child in Children.ToList())
                    {
                        // A grandchild's own load then walks its children in turn, so the whole
                        // subtree below gets loaded.
                        await child.LoadChildrenAsync();
                    }
                }

                // Set even after an access error, so a folder that failed stays empty until
                // ReLoadChildren is called.
                m_loadedChildren = true;
                IsLoadingChildren = false;
            }

            return m_loadedChildren;
        }

        #endregion
    }
}
