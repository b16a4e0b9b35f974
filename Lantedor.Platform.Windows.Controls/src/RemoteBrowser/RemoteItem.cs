using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;

using Lantedor.Diagnostics.Logging;
using Lantedor.Platform.BusinessObjects;
using Lantedor.Synergis.Common.Interfaces.Services;
using Lantedor.Threading.Tasks;

namespace Lantedor.Platform.Windows.Controls.RemoteBrowser
{
    /// <summary>
    /// Item of a RemoteTreeView.
    /// </summary>
    public class RemoteItem : DependencyObject, INotifyPropertyChanged
    {
        #region Fields

        /// <summary>
        /// DependencyProperty for ItemType
        /// </summary>
        public static readonly DependencyProperty ItemTypeProperty =
            DependencyProperty.Register("ItemType", typeof(string), typeof(RemoteItem), new PropertyMetadata(string.Empty));

        /// <summary>
        /// Logger.
        /// </summary>
        protected static readonly ILogger Logger = GlobalLogManager.GetClassLogger(typeof(RemoteItem));

        /// <summary>
        /// DummyChild representing loading child elements
        /// </summary>
        protected static readonly RemoteDummy DummyChild = new RemoteDummy();

        #endregion

        #region Events

        /// <summary>
        /// PropertyChanged event.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Constructors

        protected RemoteItem()
        {
            // Serialization constructor
        }

        protected RemoteItem(RemoteItem parent, IRemoteFileBrowser owner, bool addDummyItem)
        {
            Parent = parent;
            Children = new ObservableCollection<RemoteFolder>();
            Content = new ObservableCollection<RemoteItem>();
            if (addDummyItem)
            {
                // The placeholder is one shared static instance, so it makes the tree show an
                // expander before any real children exist; it must be a RemoteFolder to fit in
                // Children.
                Children.Add(DummyChild);
            }
            Owner = owner;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Root item
        /// </summary>
        public bool IsRoot { get; set; }

        /// <summary>
        /// Indicates whether or not a root item has any child item.
        /// </summary>
        public virtual bool HasRootChilds { get { return false; } set { } }

        /// <summary>
        /// Gets the children.
        /// </summary>
        public ObservableCollection<RemoteFolder> Children { get; private set; }

        /// <summary>
        /// Gets the content.
        /// </summary>
        public ObservableCollection<RemoteItem> Content { get; private set; }

        /// <summary>
        /// Gets or sets the fullname of the item.
        /// </summary>
        public string FullName { get; set; }

        /// <summary>
        /// Returns <code>true</code> if the only child of this RemoteItem is the dummy item
        /// created to represent its child elements loading time.
        /// </summary>
        public bool HasDummyChild
        {
            // True only while the shared placeholder is the sole child, compared by reference.
            // Children is null only after the parameterless constructor.
            get { return Children != null && Children.Count == 1 && Children[0] == DummyChild; }
        }

        /// <summary>
        /// Gets or sets the image.
        /// </summary>
        public ImageSource Image { get; set; }

        /// <summary>
        /// IsExpanded never touches the parents; only IsExpanded2 expands them.
        /// </summary>
        private bool m_isExpanded;
        /// <summary>
        /// Gets or sets a value indicating whether this instance is expanded.
        /// </summary>
        public bool IsExpanded
        {
            get { return m_isExpanded; }
            set
            {
                // PropertyChanged is raised only when the value actually changes.
                if (value != m_isExpanded)
                {
                    m_isExpanded = value;
                    OnPropertyChanged(nameof(IsExpanded));
                }
                // This runs on every set, including collapsing or setting the same value, whenever
                // the placeholder is still the only child. FireAndForget means the setter returns
                // before loading finishes.
                if (HasDummyChild)
                {
                    TaskEx.FireAndForget(LoadChildren());
                }
            }
        }

        private bool m_isExpanded2;
        /// <summary>
        /// Gets or sets a value indicating whether this instance is expanded.
        /// </summary>
        public bool IsExpanded2
        {
            get { return m_isExpanded2; }
            set
            {
                if (value != m_isExpanded2)
                {
                    m_isExpanded2 = value;
                    OnPropertyChanged(nameof(IsExpanded2));
                }

                // Only expanding propagates: setting true walks up until Parent is null, so a node
                // three levels deep expands all three ancestors. Collapsing leaves the parents as
                // they are.
                if (m_isExpanded2)
                {
                    if (Parent != null)
                        Parent.IsExpanded2 = m_isExpanded2;
                }
                // Each ancestor reached by the walk above also starts its own load if it still
                // holds only the placeholder.
                if (HasDummyChild)
                {
                    TaskEx.FireAndForget(LoadChildren());
                }
            }
        }

        private bool m_isSelected;
        /// <summary>
        /// Gets or sets a value indicating whether this instance is selected.
        /// </summary>
        public bool IsSelected
        {
            get { return m_isSelected; }
            set
            {
                if (value != m_isSelected)
                {
                    m_isSelected = value;
                    OnPropertyChanged(nameof(IsSelected));
                }
            }
        }

        /// <summary>
        /// Type of the item.
        /// </summary>
        public string ItemType
        {
            // This is a dependency property, so its changes go through the WPF property system
            // rather than PropertyChanged. As with any DependencyObject, it is read and written on
            // the thread that owns this object.
            get { return (string)GetValue(ItemTypeProperty); }
            set { SetValue(ItemTypeProperty, value); }
        }

        private string m_name;
        /// <summary>
        /// Name of the item.
        /// </summary>
        public string Name
        {
            get { return m_name; }
            set
            {
                // No change notification is raised for Name, but SortingName is recomputed on
                // every set so overrides of SetSortingName stay in step.
                m_name = value;
                SetSortingName();
            }
        }

        /// <summary>
        /// Specifies a string prefix by which to sort the item in the tree view seperated from Name for path purposes
        /// </summary>
        protected virtual void SetSortingName()
        {
            SortingName = Name;
        }

        /// <summary>
        /// Entity's sorting name which is different from Name.
        /// SHOULD ONLY BE USED BY RemoteTreeView.cs internally.
        /// </summary>
        public string SortingName { get; internal set; }

        /// <summary>
        /// Gets the parent.
        /// </summary>
        public RemoteItem Parent { get; private set; }

        /// <summary>
        /// Gets the remote file explorer.
        /// </summary>
        protected IFileSystemExplorer RemoteFileExplorer
        {
            // Requires Owner, which the parameterless constructor leaves null.
            get { return Owner.ExplorerService; }
        }

        /// <summary>
        /// Gets the file browser of this remote item tree.
        /// </summary>
        protected IRemoteFileBrowser Owner { get; private set; }
        #endregion

        #region Public methods

        /// <summary>
        /// Loads the children.
        /// </summary>
        /// <param name="path"></param>
        public virtual System.Threading.Tasks.Task LoadChildren(System.Collections.Generic.List<string> path)
        {
            return System.Threading.Tasks.Task.CompletedTask;
        }

        /// <summary>
        /// Loads root items.
        /// </summary>
        public virtual void LoadRoot(System.Collections.Generic.List<string> items)
        {
            throw new System.NotImplementedException();
        }

        #endregion

        #region Protected methods

        /// <summary>
        /// Called when a property has changed.
        /// </summary>
        /// <param name="propertyName"></param>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // The local copy keeps a handler that unsubscribes between the null check and the call
            // from causing a null invocation.
            var propChanged = PropertyChanged;
            if (propChanged != null)
            {
                propChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Loads the children.
        /// </summary>
        public virtual System.Threading.Tasks.Task LoadChildren()
        {
            // Remove just returns false when the placeholder is already gone, so calling this
            // again is harmless.
            Children.Remove(DummyChild);
            return System.Threading.Tasks.Task.CompletedTask;
        }

        #endregion
    }
}
