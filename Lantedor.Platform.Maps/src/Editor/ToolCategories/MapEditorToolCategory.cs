using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows.Controls;
using System.Windows.Markup;
using Lantedor.Platform.Maps.Editor.Tools;

namespace Lantedor.Platform.Maps.Editor.ToolCategories
{
    /// <summary>
    /// A titled group of <see cref="MapEditorTool"/>s of the map editor designer. Tools is the content
    /// property, so tools declared as XAML children land in it.
    /// </summary>
    [ContentProperty("Tools")]
    public abstract class MapEditorToolCategory : Control, IDisposable
    {
        private readonly ObservableCollection<MapEditorTool> m_tools = new ObservableCollection<MapEditorTool>();

        /// <summary>
        /// Gets the tools of this category.
        /// </summary>
        public ObservableCollection<MapEditorTool> Tools => m_tools;

        /// <summary>
        /// Gets the title of this category.
        /// </summary>
        public abstract string Title { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="MapEditorToolCategory"/> class.
        /// </summary>
        protected MapEditorToolCategory()
        {
            m_tools.CollectionChanged += OnToolsCollectionChanged;
        }

        /// <summary>
        /// Called when a tool is added to <see cref="Tools"/>.
        /// </summary>
        protected virtual void OnToolAdded(MapEditorTool tool)
        {
        }

        /// <summary>
        /// Called when a tool is removed from <see cref="Tools"/>.
        /// </summary>
        protected virtual void OnToolRemoved(MapEditorTool tool)
        {
        }

        private void OnToolsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (MapEditorTool tool in e.NewItems)
                {
                    OnToolAdded(tool);
                }
            }
            if (e.OldItems != null)
            {
                foreach (MapEditorTool tool in e.OldItems)
                {
                    OnToolRemoved(tool);
                }
            }
        }

        /// <summary>
        /// Disposes the tools (they stay in the collection).
        /// </summary>
        public void Dispose()
        {
            m_tools.CollectionChanged -= OnToolsCollectionChanged;
            foreach (var tool in m_tools)
            {
                tool.Dispose();
            }
        }
    }
}
