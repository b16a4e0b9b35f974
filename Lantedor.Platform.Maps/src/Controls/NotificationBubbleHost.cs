/*
 * Shows map notifications inside a bubble callout anchored to a map object view. Initialize must
 * run first: it stores the workspace and loads notification view builders from the workspace
 * components in ascending Priority order. In that order, the first builder whose IsSupported
 * accepts the fields or id wins. The builder-based Attach overloads position the bubble, create
 * and initialize a notification view, update it and show it. Refresh repositions the bubble from
 * the stored map instance, view and explicit location, and Detach tears the bubble down.
 */
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Geometry;
using Lantedor.Mapping.Interface;
using Lantedor.Platform.Interfaces.Maps;
using Lantedor.Platform.Maps.Helpers;
using Lantedor.Platform.Maps.Items;
using Lantedor.Windows.Controls;
using Lantedor.Synergis.Common.Interfaces.Components;
using Lantedor.Synergis.Common.Interfaces.Fields;
using Lantedor.Synergis.Common.Interfaces.Maps;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

namespace Lantedor.Platform.Maps.Controls
{
    /// <summary>
    /// Notification host which can be used to show a live notification inside a bubble collout.
    /// </summary>
    public sealed class NotificationBubbleHost : BubbleHost
    {
        private IMapInstance m_mapInstance;
        private IWorkspace m_workspace;
        /// <summary>
        /// Holds the explicit location last passed to AttachBubble, or null when the view's own
        /// location was used; Refresh passes it back so a caller-chosen anchor survives
        /// repositioning.
        /// </summary>
        private Coordinate? m_location;
        /// <summary>
        /// Caches one notification view per builder, filled only by the id-based Attach, so
        /// repeated attaches served by the same builder reuse that view and only call Update on it.
        /// </summary>
        private readonly Dictionary<MapNotificationViewerBuilder, IMapNotificationView> m_views = new Dictionary<MapNotificationViewerBuilder, IMapNotificationView>();
        /// <summary>
        /// Kept in ascending Priority order, which decides which builder wins when several support
        /// the same input.
        /// </summary>
        private readonly ObservableCollection<MapNotificationViewerBuilder> m_viewerBuilder = new ObservableCollection<MapNotificationViewerBuilder>();

        /// <summary>
        /// Gets if this bubble is attached to a map object view
        /// </summary>
        public bool IsInUse
        {
            get { return (View != null); }
        }

        public IMapObjectView View
        {
            get;
            private set;
        }

        /// <summary>
        /// Creates a host for the given bubble
        /// </summary>
        public NotificationBubbleHost(MapBubbleControl bubble)
        {
            Bubble = bubble;
        }

        /// <summary>
        /// Returns true whenever a builder supports the fields, even if the created view is not a
        /// FrameworkElement and nothing is shown. Returns false when no builder matches or
        /// CreateView returns null. A new view is created on every call.
        /// </summary>
        public bool Attach(IMapObjectView view, FieldsCollection fields, IMapHost mapHost)
        {
            View = view;
            m_mapInstance = mapHost;
            var builder = GetBuilder(fields);
            if (builder != null)
            {
                // The bubble is attached before the view is created, so it is already positioned
                // when CreateView returns null.
                AttachBubble(view, mapHost);

                var notificationView = builder.CreateView(view, mapHost);
                if (notificationView == null)
                    return false;

                // Relies on Initialize having stored the workspace beforehand.
                notificationView.Initialize((Lantedor.Workspace.IWorkspace)m_workspace, view, mapHost);
                if (notificationView is FrameworkElement contentView)
                {
                    notificationView.Update(fields, view);
                    Bubble.BubbleContent = contentView;
                    Bubble.CanClose = builder.CanClose;
                    Bubble.Show(notificationView.AutoHide);
                }
            }

            return builder != null;
        }

        public bool Attach(IMapObjectView view, Guid id, IMapHost mapHost)
        {
            View = view;
            m_mapInstance = mapHost;
            var builder = GetBuilder(id);
            if (builder != null)
            {
                AttachBubble(view, m_mapInstance);
                // A cached view skips CreateView and Initialize and goes straight to Update with
                // the new id.
                if (!m_views.TryGetValue(builder, out IMapNotificationView notificationView))
                {
                    notificationView = builder.CreateView(view, mapHost);
                    if (notificationView == null)
                        return false;

                    notificationView.Initialize((Lantedor.Workspace.IWorkspace)m_workspace, view, mapHost);

                    m_views.Add(builder, notificationView);
                }
                
                if (notificationView is FrameworkElement contentView)
                {
                    notificationView.Update(id);

                    Bubble.BubbleContent = contentView;
                    Bubble.CanClose = builder.CanClose;
                    Bubble.Show(notificationView.AutoHide);
                }
            }

            return builder != null;
        }

        /// <summary>
        /// Shows caller-supplied content without any builder. A given location overrides the view's
        /// own location for positioning and is remembered for Refresh.
        /// </summary>
        public void Attach(IMapObjectView view, IMapInstance mapInstance, FrameworkElement content, Coordinate? location = null, bool autoHide = true, bool canClose = false)
        {
            View = view;
            AttachBubble(view, mapInstance, location);

            m_mapInstance = mapInstance;
            Bubble.BubbleContent = content;
            Bubble.CanClose = canClose;
            Bubble.Show(autoHide);
        }

        public void Detach()
        {
            var bubble = Bubble;
            if (bubble != null)
            {
                bubble.Hide();
                (bubble.BubbleContent as IMapNotificationView)?.Cleanup();
                bubble.BubbleContent = null;
                bubble.Dispose();
            }
            // Clearing View makes IsInUse false; cached views in m_views are kept.
            View = null;
        }

        /// <summary>
        /// Initializes the bubble host data members from the application framework.
        /// </summary>
        public void Initialize(IWorkspace workspace)
        {
            m_workspace = workspace;
            InitializeBuilders();
        }

       
        public void Refresh()
        {
            // Null arguments keep the current map instance and view, so this only repositions the
            // bubble.
            Refresh(null, null);
        }

        /// <summary>
        /// Refreshes the host based on the new view and map instance
        /// </summary>
        public void Refresh(IMapInstance mapInstance, IMapObjectView view)
        {
            if (mapInstance != null)
            {
                m_mapInstance = mapInstance;
            }
            if (view != null)
            {
                View = view;
            }
            // Before any Attach, one of these is still null and nothing happens.
            if (m_mapInstance != null && View != null)
            {
                AttachBubble(View, m_mapInstance, m_location);
            }
        }
        
        private void InitializeBuilders()
        {
            // OfType drops components that are not builders, and OrderBy is stable, so builders
            // with equal Priority keep their component order.
            foreach (var builder in ((Lantedor.Workspace.IWorkspace)m_workspace).Components[Components.MapNotificationViewBuilder]
                .OfType<MapNotificationViewerBuilder>()
                .OrderBy(b => b.Priority))
            {
                m_viewerBuilder.Add(builder);
            }
        }

        private void AttachBubble(IMapObjectView view, IMapInstance mapInstance, Coordinate? location = null)
        {
            if (view == null)
                return;
            // Stored before defaulting, so only an explicitly given location is remembered, not
            // the view's.
            m_location = location;
            if (!location.HasValue)
                location = view.Location;

            // Shapes attach by the view itself: polygons anchor at the shape center, and every
            // other shape gets tooltip placement.
            if (view is ShapeItem)
            {
                Bubble.Position = (view is PolygonShapeItem) ? Lantedor.Windows.Controls.BubblePosition.ShapeCenter : Lantedor.Windows.Controls.BubblePosition.ToolTip;
                Bubble.Attach(mapInstance, view);
            }
            else
            {
                // Default bounds use the real size from MapsHelper and always anchor at
                // view.Location, ignoring an explicit location. Otherwise the size comes from
                // GetBounds, and the anchor is the explicit location if given.
                if(view.UseDefaultBounds)
                {
                    var viewSize = MapsHelper.GetMapObjectViewRealSize(view);
                    Bubble.Attach(mapInstance, view.Location, viewSize.Width, viewSize.Height);
                }

                else
                {
                    Rect bounds = view.GetBounds();
                    Bubble.Attach(mapInstance, location ?? default, bounds.Width, bounds.Height);
                }
            }
        }

		private MapNotificationViewerBuilder GetBuilder(FieldsCollection fields)
        {
            // Returns the first supporting builder in priority order, or null when none supports
            // the fields.
            return m_viewerBuilder.FirstOrDefault(builder => builder.IsSupported(fields));
        }

        private MapNotificationViewerBuilder GetBuilder(Guid id)
        {
            return m_viewerBuilder.FirstOrDefault(builder => builder.IsSupported(id));
        }
    }
}
