using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using Lantedor.Synergis.Common.Interfaces.Tiles;
using Lantedor.Workspace;

namespace Lantedor.Synergis.Tiles
{
    /// <summary>
    /// The bar at the top of a tile in the compact product: it shows the information viewers of the
    /// tile's views, in the order they are added.
    /// </summary>
    public class SimpleTileToolbar : UserControl, IDisposable
    {
        private readonly StackPanel m_viewersPanel = new StackPanel { Orientation = Orientation.Horizontal };

        public SimpleTileToolbar()
        {
            ContentInfoViewers = new ObservableCollection<IContentInfoViewer>();
            ContentInfoViewers.CollectionChanged += OnContentInfoViewersChanged;
            Content = CreateContent(m_viewersPanel);
        }

        /// <summary>The information viewers shown in the bar; each one that is a UI element is placed in it.</summary>
        public ObservableCollection<IContentInfoViewer> ContentInfoViewers { get; }

        public IWorkspace Workspace { get; private set; }

        /// <summary>The tile the bar belongs to, or null for the canvas's own bar.</summary>
        public Tile Tile { get; private set; }

        public TileContext TileContext { get; private set; }

        public bool IsDisposed { get; private set; }

        /// <summary>Attaches the bar of a canvas to its workspace.</summary>
        public void Initialize(IWorkspace workspace)
        {
            Workspace = workspace ?? throw new ArgumentNullException(nameof(workspace));
        }

        /// <summary>Attaches the bar to its workspace and tile; the bar's height is the tile's toolbar height.</summary>
        public void Initialize(IWorkspace workspace, Tile tile, TileContext tileContext)
        {
            Initialize(workspace);
            Tile = tile;
            TileContext = tileContext;
            if (tileContext != null)
            {
                tileContext.ToolbarHeight = ActualHeight;
                SizeChanged += OnSizeChanged;
            }
        }

        /// <summary>The bar's visual tree around the panel of viewers.</summary>
        protected virtual UIElement CreateContent(Panel viewersPanel) => viewersPanel;

        public void Dispose()
        {
            if (IsDisposed) return;
            Dispose(true);
            IsDisposed = true;
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposing) return;
            SizeChanged -= OnSizeChanged;
            ContentInfoViewers.CollectionChanged -= OnContentInfoViewersChanged;
            ContentInfoViewers.Clear();
            m_viewersPanel.Children.Clear();
        }

        private void OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (TileContext != null) TileContext.ToolbarHeight = e.NewSize.Height;
        }

        private void OnContentInfoViewersChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                m_viewersPanel.Children.Clear();
            }
            if (e.OldItems != null)
            {
                foreach (var item in e.OldItems)
                {
                    if (item is UIElement element) m_viewersPanel.Children.Remove(element);
                }
            }
            if (e.NewItems != null)
            {
                foreach (var item in e.NewItems)
                {
                    if (item is UIElement element && !m_viewersPanel.Children.Contains(element)) m_viewersPanel.Children.Add(element);
                }
            }
        }
    }
}
