using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows.Controls;
using System.Windows.Markup;

namespace Lantedor.Platform.Maps.Designer.Tools.Categories
{
    /// <summary>
    /// Tools is the content property, so tools declared as XAML children land in this collection.
    /// </summary>
    [ContentProperty("Tools")]
    public abstract class MapToolCategory : Control, IDisposable
    {
        /// <summary>
        /// The collection of tools.
        /// </summary>
        private readonly ObservableCollection<MapTool> m_tools = new ObservableCollection<MapTool>();

        /// <summary>
        /// Gets a collection of tools associated with this category.
        /// </summary>
        public ObservableCollection<MapTool> Tools
        {
            get { return m_tools; }
        }

        /// <summary>
        /// Gets the title of this category.
        /// </summary>
        public abstract string Title { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="MapToolCategory"/> class.
        /// </summary>
        protected MapToolCategory()
        {
            // Subscribing here means tools added from XAML also reach OnToolAdded.
            m_tools.CollectionChanged += OnToolsCollectionChanged;
        }

        /// <summary>
        /// Called when the tool is added to <see cref="Tools"/>.
        /// </summary>
        protected virtual void OnToolAdded(MapTool tool)
        {
        }

        /// <summary>
        /// Called when a tool is removed from <see cref="Tools"/>.
        /// </summary>
        protected virtual void OnToolRemoved(MapTool tool)
        {
        }

        /// <summary>
        /// This method is called when the collection of tools changes.
        /// </summary>
        void OnToolsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // A Replace action fills both lists, so the new tool is reported before the old one.
            if (e.NewItems != null)
            {
                foreach (MapTool tool in e.NewItems)
                {
                    OnToolAdded(tool);
                }
            }

            // Reset leaves OldItems null, so clearing the collection calls OnToolRemoved for no
            // tool.
            if (e.OldItems != null)
            {
                foreach (MapTool tool in e.OldItems)
                {
                    OnToolRemoved(tool);
                }
            }
        }

        /// <summary>
        /// Disposes this object.
        /// </summary>
        public void Dispose()
        {
            // Unsubscribing first means the disposal loop causes no further add or remove
            // callbacks.
            m_tools.CollectionChanged -= OnToolsCollectionChanged;

            // Tools are disposed but stay in the collection.
            foreach (var tool in m_tools)
            {
                tool.Dispose();
            }
        }
    }
}
