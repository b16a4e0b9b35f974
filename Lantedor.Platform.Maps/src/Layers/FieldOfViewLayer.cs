/*
 * Keeps camera field-of-view adorners on a map layer and mirrors every adorner added, inserted,
 * removed or cleared into a monitoring object taken from the workspace's map service. Initialize
 * must run before adorners arrive, since items added while the monitor is still null are never
 * registered afterwards. The IsMonitoring dependency property pushes its value to the monitor on
 * each change, and disposing the layer disposes the monitor too.
 */
using System;
using System.Windows;
using System.Windows.Media;
using Lantedor.Mapping.Controls;
using Lantedor.Mapping.Interface;
using Lantedor.Mapping.Interface.Layers;
using Lantedor.Platform.Interfaces.Maps;
using Lantedor.Platform.Maps.Controls;
using Lantedor.Platform.Maps.Helpers;
using Lantedor.Platform.Maps.Interfaces;
using Lantedor.Platform.Maps.Items;
using Lantedor.Sentinel.Resources;
using Lantedor.Workspace;

namespace Lantedor.Platform.Maps.Layers
{
    /// <summary>
    /// Draws field of views of the cameras.
    /// </summary>
    public sealed class FieldOfViewLayer : MapVisualsLayer, IWorkspaceExtension, IFieldOfViewLayer
    {
        /// <summary>
        /// Set only by Initialize; it stays null if the workspace, its services or the map service
        /// is missing, and every use checks for null.
        /// </summary>
        private IMapFieldOfViewsMonitoring m_fovMonitoring;

        #region Dependency properties

        /// <summary>
        /// Identifies the <see cref="IsMonitoring"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsMonitoringProperty =
            DependencyProperty.Register(
                "IsMonitoring",
                typeof(bool),
                typeof(FieldOfViewLayer),
                new PropertyMetadata(true, OnIsMonitoringPropertyChanged));

        /// <summary>
        /// True to monitor the field of views.
        /// </summary>
        public bool IsMonitoring
        {
            get { return (bool)GetValue(IsMonitoringProperty); }
            set { SetValue(IsMonitoringProperty, value); }
        }

        #endregion

        public override bool SupportsAutoScale => false;

        public Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace Workspace { get; private set; }

        public FieldOfViewLayer()
        {
            Id = DefaultMapLayers.FovId;
            DisplayName = TLanguage.GetString(12332);

            // With entity auto-scaling on, the layer is forced always visible, matching
            // SupportsAutoScale returning false.
            if (MapsHelper.AutoScaleEntities)
            {
                VisibilityMode = LayerVisibilityMode.AlwaysVisible;
            }
        }

        public FieldOfViewLayer(Guid id, string displayName)
        {
            Id = id;
            DisplayName = displayName;

            if (MapsHelper.AutoScaleEntities)
            {
                VisibilityMode = LayerVisibilityMode.AlwaysVisible;
            }
        }

        /// <summary>
        /// Adds a MapObjectView.
        /// </summary>
        /// <param name="visual">The MapObjectView.</param>
        public override void AddVisual(System.Windows.Media.Visual visual)
        {
            base.AddVisual(visual);

            // Checking Contains after base.AddVisual registers only visuals the base actually
            // kept; the cast requires each such visual to implement IFieldOfViewAdorner and throws
            // InvalidCastException otherwise.
            if (Contains(visual))
            {
                m_fovMonitoring?.AddItem((IFieldOfViewAdorner)visual);
            }
        }

        /// <summary>Shows all Visuals in layer.</summary>
        public override void Show()
        {
            // Skipped when no engine is attached or while the map is panning, so the adorners are
            // not shown mid-pan.
            if (MapEngine != null && !MapEngine.IsPanning)
            {
                base.Show();
            }
        }

        /// <summary>
        /// Clears the FOVs but does not release MapIcons
        /// </summary>
        public override void Clear()
        {
            // The monitor is emptied before base.Clear, while the adorners are still children of
            // the layer.
            m_fovMonitoring?.ClearItems();
            base.Clear();
        }

        public void Initialize(IWorkspace workspace)
        {
            // An explicit cast, so a workspace not implementing the Epsilon interface throws
            // InvalidCastException here; a null workspace passes and leaves the monitor null.
            Workspace = (Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace)workspace;

            var mapService = ((IWorkspace)Workspace)?.Services?.Get<IMapService>();
            m_fovMonitoring = mapService?.FovMonitoring;
        }

        public override void InsertChild(int index, IMapObjectView item)
        {
            base.InsertChild(index, item);

            if (Contains(item))
            {
                m_fovMonitoring?.AddItem((IFieldOfViewAdorner)item);
            }
        }

        public override void RemoveVisual(System.Windows.Media.Visual item)
        {
            // Unregistering has to come before base.RemoveVisual, because afterwards Contains
            // would fail and the adorner would stay in the monitor.
            if (Contains(item))
            {
                m_fovMonitoring?.RemoveItem((IFieldOfViewAdorner)item);
            }

            base.RemoveVisual(item);
        }

        /// <summary>
        /// Invalidates the field of view.
        /// </summary>
        public void InvalidateFieldOfViews(System.Collections.Generic.List<ShapeItem> shapesFilter = null)
        {
            // Children that are not FieldOfViewAdorner are skipped; a null filter is passed
            // through unchanged to each adorner.
            foreach (var child in (Children))
            {
                (child as FieldOfViewAdorner)?.UpdateFieldOfView(shapesFilter);
            }
        }

        private static void OnIsMonitoringPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as FieldOfViewLayer)?.OnIsMonitoringChanged();
        }

        private void OnIsMonitoringChanged()
        {
            // A change made before Initialize is dropped, and Initialize does not copy
            // IsMonitoring across later.
            if (m_fovMonitoring != null)
            {
                m_fovMonitoring.IsMonitoring = IsMonitoring;
            }
        }

        protected override void Dispose(bool disposing)
        {
            // The monitor is disposed only on explicit disposal, not from a finalizer.
            if (disposing)
            {
                ((IDisposable)m_fovMonitoring)?.Dispose();
            }

            base.Dispose(disposing);
        }
    }
}
