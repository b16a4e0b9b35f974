// Stand-in for the host platform's map control library (Lantedor.Mapping.Controls.MapVisualsLayer): a map layer that holds
// the visuals of map objects as its visual children.
using System;
using System.Windows;
using System.Windows.Media;
using Lantedor.Mapping.Interface;
using Lantedor.Mapping.Interface.Layers;
using Lantedor.Platform.Interfaces.Maps;

namespace Lantedor.Mapping.Controls
{
    public class MapVisualsLayer : FrameworkElement, IMapLayer, IDisposable
    {
        private readonly VisualCollection m_visuals;

        public MapVisualsLayer()
        {
            m_visuals = new VisualCollection(this);
        }

        public Guid Id { get; set; }

        public string DisplayName { get; set; }

        public int Priority { get; set; }

        public LayerVisibilityMode VisibilityMode { get; set; }

        public bool IsAlwaysDisplayed { get; set; }

        public bool IsDisplayed { get; set; } = true;

        /// <summary>The panel of the map control the layer is drawn in (null while it is in none).</summary>
        public System.Windows.Controls.Panel Panel => VisualTreeHelper.GetParent(this) as System.Windows.Controls.Panel;

        /// <summary>Whether the visuals are scaled with the zoom.</summary>
        public virtual bool SupportsAutoScale => true;

        /// <summary>The engine drawing the map; null until Initialize.</summary>
        public IMapEngine MapEngine { get; private set; }

        public virtual void Initialize(IMapEngine mapEngine)
        {
            MapEngine = mapEngine;
        }

        public virtual void AddVisual(Visual visual)
        {
            m_visuals.Add(visual);
        }

        public virtual void RemoveVisual(Visual visual)
        {
            m_visuals.Remove(visual);
        }

        /// <summary>Places the view's visual at that index among the layer's visuals (at the end when the index is past it).</summary>
        public virtual void InsertChild(int index, IMapObjectView item)
        {
            if (item is Visual visual)
            {
                m_visuals.Insert(Math.Min(Math.Max(index, 0), m_visuals.Count), visual);
            }
        }

        public bool Contains(Visual visual)
        {
            return m_visuals.Contains(visual);
        }

        public bool Contains(IMapObjectView item)
        {
            return item is Visual visual && m_visuals.Contains(visual);
        }

        public virtual void Show()
        {
            Visibility = Visibility.Visible;
        }

        public virtual void Clear()
        {
            m_visuals.Clear();
        }

        protected override int VisualChildrenCount => m_visuals.Count;

        protected override Visual GetVisualChild(int index)
        {
            return m_visuals[index];
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                Clear();
            }
        }

        /// <summary>The layer counts as shown while it is displayed.</summary>
        Lantedor.Mapping.Interface.Layers.LayerVisibility Lantedor.Mapping.Interface.Layers.IMapLayer.Visibility =>
            IsDisplayed ? Lantedor.Mapping.Interface.Layers.LayerVisibility.Visible : Lantedor.Mapping.Interface.Layers.LayerVisibility.Hidden;

        /// <summary>Whether the layer may be shown.</summary>
        public bool IsDisplayable { get; set; } = true;

        /// <summary>Whether the layer is drawn when the map is printed.</summary>
        public bool IsPrintable { get; set; } = true;

        /// <summary>The title of the layer shown to the user.</summary>
        public string Title { get; set; }

        /// <summary>The context of the map the layer is shown on; null until Update.</summary>
        public IMapContext MapContext { get; private set; }

        /// <summary>Takes the context of the map the layer is shown on.</summary>
        public virtual void Update(IMapContext mapContext)
        {
            MapContext = mapContext;
        }

        /// <summary>Whether the layer's visuals are scaled with the zoom.</summary>
        public bool IsAutoScale { get; set; }

        /// <summary>The visuals of the layer, in drawing order.</summary>
        public VisualCollection Children => m_visuals;
    }
}
