/*
 * Manages the popup bubbles drawn over map objects on a canvas, in two kinds: notification bubbles
 * and tile bubbles. Each kind is kept per view in a dictionary. A tile bubble wraps a pooled
 * TileBox, and the manager listens to that box's drag, resize, pin, open, close, hover and focus
 * events to move the bubble, resize it and recolour the owning entity's selection ellipses.
 * Initialize should run before any bubble is created, because new hosts and new TileBoxes receive
 * the workspace it stores. Detaching unhooks every subscription, resets the TileBox and returns it
 * to the pool, first saving a copy of any moved bubble into BubbleKeeper under the given map id.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Platform.Interfaces.Maps;
using Lantedor.Platform.Maps.Items;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.Tiles;
using Lantedor.Windows.Controls;
using IMapNotificationView = Lantedor.Synergis.Common.Interfaces.Maps.IMapNotificationView;

namespace Lantedor.Platform.Maps.Controls
{
    /// <summary>
    /// Holds at most one tile host and one notification host per view, plus the pool and event
    /// wiring they share; all dictionary lookups are keyed by the view object.
    /// </summary>
    public sealed class BubbleManager : IDisposable
    {
        /// <summary>
        /// While a view has an entry here, AssignNotificationBubble returns null for it instead of
        /// creating a notification.
        /// </summary>
        private readonly Dictionary<IMapObjectView, TileBubbleHost> m_tileBubbles =
            new Dictionary<IMapObjectView, TileBubbleHost>();

        /// <summary>
        /// Entries are added only by CreateNotificationBubble and removed only by
        /// DetachNotification, which also unhooks the view's IsVisibleChanged handler.
        /// </summary>
        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope",
            Justification = "Is likely to be disposed")]
        private readonly Dictionary<IMapObjectView, NotificationBubbleHost>
            m_notificationBubbles =
                new Dictionary<IMapObjectView, NotificationBubbleHost>();

        #region Tiles Bubble
        /// <summary>
        /// Reusable TileBoxes; 16 is only the starting capacity, not a limit, and every access goes
        /// through a lock on the queue itself.
        /// </summary>
        private readonly Queue<TileBox> m_tileBoxPool = new Queue<TileBox>(16);
        private IDatastoreProxy m_proxy;
        /// <summary>
        /// Entity items whose tile raised OpenRequested; entries are only ever added, so the
        /// ellipse-hiding pass covers every such entity, including ones whose tile is gone.
        /// </summary>
        private readonly List<EntityMapItem> m_entitiesOnMap = new List<EntityMapItem>();
        /// <summary>
        /// Keeps the exact enter/leave delegate instances created per tile so DetachTile can
        /// unsubscribe them; fresh lambdas would not match and could not be removed.
        /// </summary>
        private readonly Dictionary<EntityMapItem, KeyValuePair<MouseEventHandler, MouseEventHandler>> m_entityMouseHandlers =
            new Dictionary<EntityMapItem, KeyValuePair<MouseEventHandler, MouseEventHandler>>();
        private IWorkspace m_workspace;
        /// <summary>
        /// One entry per map id, each holding copies of tile bubbles that had been dragged when
        /// they were detached for that map.
        /// </summary>
        public List<BubbleKeeper> BubbleKeeper = new List<BubbleKeeper>();
        
        public Dictionary<IMapObjectView, TileBubbleHost> TileBubbles => m_tileBubbles;

        /// <summary>
        /// Raised when a TileBox asks to close; the tile is not detached here, only the view is
        /// reported.
        /// </summary>
        public event EventHandler<IMapObjectView> TileClosed;
        /// <summary>
        /// Raised with the TileBox as sender and its State as argument when the box gets focus on
        /// mouse down.
        /// </summary>
        public event EventHandler<ITileState> TileGotFocus;
        #endregion

        /// <summary>
        /// False when the view has no notification or the pointer is not over its bubble; a null
        /// view throws from the dictionary lookup.
        /// </summary>
        public bool IsMouseOverNotificationBubble(IMapObjectView view)
        {
            return m_notificationBubbles.TryGetValue(view, out NotificationBubbleHost bubble)
                && bubble.Bubble.IsMouseOver;
        }

        /// <summary>
        /// Initializes the bubble manager.
        /// </summary>
        /// <param name="workspace">the epsilon workspace.</param>
        public void Initialize(IWorkspace workspace)
        {
            m_workspace = workspace;
            // The proxy is read from the workspace once, at this call.
            m_proxy = workspace.Proxy;
        }

        public NotificationBubbleHost AssignNotificationBubble(
            IMapObjectView view,
            Canvas container)
        {
            if (view == null)
            {
                return null;
            }

            // A view that currently shows a tile gets no notification bubble; the caller receives
            // null.
            if (m_tileBubbles.ContainsKey(view))
            {
                return null;
            }

            // A second call for the same view returns the existing host instead of building
            // another.
            if (!m_notificationBubbles.TryGetValue(view, out NotificationBubbleHost host))
            {
                host = CreateNotificationBubble(view, container);
            }

            return host;
        }

        private NotificationBubbleHost CreateNotificationBubble(
            IMapObjectView view,
            Canvas container)
        {
            // Polygon shapes get their bubble on the right, all other views on top; notification
            // bubbles animate, tile bubbles do not.
            var bubble = new MapBubbleControl(view, container)
            {
                Position = view is PolygonShapeItem ? BubblePosition.Right : BubblePosition.Top,
                IsAnimated = true
            };

            var host = new NotificationBubbleHost(bubble);
            host.Initialize(m_workspace);
            // Hooks IsVisibleChanged so that hiding the view's element detaches its bubbles later;
            // DetachNotification undoes this.
            SubscribeView(view);
            m_notificationBubbles.Add(view, host);

            return host;
        }

        public TileBubbleHost AssignTileBubble(IMapObjectView view, Canvas container)
        {
            if (view == null)
            {
                return null;
            }

            // The host is reused when present, yet OnTileOpened below fires on every call,
            // including repeat calls for an already open tile.
            if (!m_tileBubbles.TryGetValue(view, out TileBubbleHost host))
            {
                host = CreateTileBubble(view, container);
            }

            if (view is ITileMapObjectViewCallback viewCallback)
            {
                viewCallback.OnTileOpened();
            }

            return host;
        }

        private TileBubbleHost CreateTileBubble(IMapObjectView view, Canvas container)
        {
            var bubble = new MapBubbleControl(view, container)
            {
                Position = view is PolygonShapeItem ? BubblePosition.Right : BubblePosition.Top,
                IsAnimated = false
            };

            // A pooled box was reset by DetachTile before being queued; a freshly built one comes
            // from GetTileBoxFromPool already initialized.
            var tileBox = GetTileBoxFromPool();
            tileBox.AssociateView(view);
            // Every handler added here is removed in DetachTile before the box is pooled; a new
            // subscription must be mirrored there, or a reused box would raise it twice.
            tileBox.CloseRequested += OnTileBoxCloseRequested;
            tileBox.OpenRequested += OnTileBoxOpenRequested;
            tileBox.DragRequested += OnTileBoxMoveRequested;
            tileBox.DragEnded += OnTileBoxMoveEnded;
            tileBox.PinRequested += OnTileBoxPinRequested;
            tileBox.ResizeRequested += OnTileBoxResizingRequested;
            tileBox.MouseOverRequested += OnTileBoxMouseOverRequested;
            tileBox.MouseLeaveRequested += OnTileBoxMouseLeaveRequested;
            tileBox.GotFocusOnMouseDown += OnTileBoxGotFocus;
            bubble.BubbleContent = tileBox;
            // Z-index 1 lifts the tile bubble above canvas siblings left at the default 0.
            Panel.SetZIndex(bubble, 1);

            if (view is EntityMapItem mapItem)
            {
                // The factories return closures bound to this tileBox so hover over the entity on
                // the map can be tracked per box.
                MouseEventHandler enterHandler = OnEntityMapItemMouseEnter(tileBox);
                MouseEventHandler leaveHandler = OnEntityMapItemMouseLeave(tileBox);
                mapItem.MouseEnter += enterHandler;
                mapItem.MouseLeave += leaveHandler;
                // The indexer overwrites any earlier pair for this entity, so only the latest
                // delegates stay recorded.
                m_entityMouseHandlers[mapItem] =
                    new KeyValuePair<MouseEventHandler, MouseEventHandler>(enterHandler, leaveHandler);
            }

            var host = new TileBubbleHost(bubble, tileBox);
            m_tileBubbles.Add(view, host);

            return host;
        }

        /// <summary>
        /// Only the dequeue is locked; when the pool is empty a new box is built and initialized
        /// with the stored workspace outside the lock.
        /// </summary>
        public TileBox GetTileBoxFromPool()
        {
            lock (m_tileBoxPool)
            {
                if (m_tileBoxPool.Count > 0)
                {
                    return m_tileBoxPool.Dequeue();
                }
            }

            var result = new TileBox();
            result.Initialize(m_workspace);
            return result;
        }

        /// <summary>
        /// The box is queued as given; DetachTile resets it and removes its handlers before calling
        /// this.
        /// </summary>
        public void PutTileBoxToPool(TileBox tileBox)
        {
            lock (m_tileBoxPool)
            {
                m_tileBoxPool.Enqueue(tileBox);
            }
        }

        /// <summary>
        /// True only when the view has a tile whose bubble was dragged, since IsMoved is set in
        /// OnTileBoxMoveRequested; a null view gives false.
        /// </summary>
        public bool HasMovedTile(IMapObjectView view)
        {
            return view != null &&
                   m_tileBubbles.TryGetValue(view, out TileBubbleHost host) &&
                   host?.Bubble?.IsMoved == true;
        }

        /// <summary>
        /// Unlike HasMovedTile, a null view throws here from the dictionary.
        /// </summary>
        public bool HasTile(IMapObjectView view)
        {
            return m_tileBubbles.ContainsKey(view);
        }

        public bool HasNotification(IMapObjectView view)
        {
            return m_notificationBubbles.ContainsKey(view);
        }

        /// <summary>
        /// Topmost means the notification content does not auto-hide; false when there is no
        /// notification or its content is not an IMapNotificationView.
        /// </summary>
        public bool HasTopMostNotification(IMapObjectView view)
        {
            if (m_notificationBubbles.TryGetValue(view, out NotificationBubbleHost bubble) &&
                bubble.Bubble.BubbleContent is IMapNotificationView notification)
            {
                return !notification.AutoHide;
            }

            return false;
        }

        public bool HasAlarmNotification(IMapObjectView view)
        {
            if (m_notificationBubbles.TryGetValue(view, out NotificationBubbleHost bubble) &&
                bubble.Bubble.BubbleContent is IMapNotificationView notification)
            {
                return notification.IsAlarmNotification;
            }

            return false;
        }

        /// <summary>
        /// Both ids must match: the same alarm guid with another instance id returns false, as does
        /// a tile whose content group is not an alarm.
        /// </summary>
        public bool HasAlarmTile(IMapObjectView view, Guid alarmGuid, int alarmInstanceId)
        {
            if (m_tileBubbles.TryGetValue(view, out TileBubbleHost tileBubble) &&
                tileBubble.TileBox?.ContentGroup is IAlarmContent alarm)
            {
                return alarm.EntityGuid == alarmGuid && alarm.InstanceID == alarmInstanceId;
            }

            return false;
        }

        #region Tiles Bubble
        /// <summary>
        /// When the sender is not an EntityMapItem the flag is cleared regardless; otherwise only
        /// when its EntityId equals the box's.
        /// </summary>
        private static MouseEventHandler OnEntityMapItemMouseLeave(TileBox tileBox)
        {
            return new MouseEventHandler((sender, args) =>
            {
                var entityMapItem = sender as EntityMapItem;
                if (entityMapItem == null ||
                    tileBox.EntityId == entityMapItem.EntityId)
                {
                    tileBox.IsMouseOverEntity = false;
                }
            });
        }

        /// <summary>
        /// Mirrors the leave factory but sets IsMouseOverEntity to true under the same sender and
        /// id test.
        /// </summary>
        private static MouseEventHandler OnEntityMapItemMouseEnter(TileBox tileBox)
        {
            return new MouseEventHandler((sender, args) =>
            {
                var entityMapItem = sender as EntityMapItem;
                if (entityMapItem == null ||
                    tileBox.EntityId == entityMapItem.EntityId)
                {
                    tileBox.IsMouseOverEntity = true;
                }
            });
        }

        /// <summary>
        /// Toggles the pin state of the bubble that hosts the sending box, found by a linear scan
        /// of the tile hosts.
        /// </summary>
        private void OnTileBoxPinRequested(object sender, EventArgs e)
        {
            if (!(sender is TileBox tileBox))
            {
                return;
            }

            var draggableControl = m_tileBubbles
                .FirstOrDefault(x => x.Value.TileBox.Equals(tileBox))
                .Value
                .Bubble;
            if (draggableControl == null)
            {
                return;
            }

            draggableControl.IsPinned = !draggableControl.IsPinned;
        }

        /// <summary>
        /// Turns pointer movement into an offset: with MovedOffset (10,5), last click (100,100) and
        /// pointer now at (104,97), the offset becomes (14,2).
        /// </summary>
        private void OnTileBoxMoveRequested(object sender, MouseEventArgs e)
        {
            if (!(sender is TileBox tileBox))
            {
                return;
            }

            var draggableControl = m_tileBubbles
                .FirstOrDefault(x => x.Value.TileBox.Equals(tileBox))
                .Value
                .Bubble;
            if (draggableControl == null)
            {
                return;
            }

            // GetPosition(null) is used for both the stored click point and the current point, so
            // the deltas share one reference frame.
            Point absPosition = e.GetPosition(null);
            Point lastMouseOffset = draggableControl.MovedOffset;

            lastMouseOffset.X += absPosition.X - tileBox.MouseClickPosition.X;
            lastMouseOffset.Y += absPosition.Y - tileBox.MouseClickPosition.Y;
            // Storing the current point makes the next event add only the movement since this one;
            // without it each event would re-add the whole drag distance.
            tileBox.MouseClickPosition = absPosition;

            draggableControl.MovedOffset = lastMouseOffset;
            // Marks the bubble as dragged, which HasMovedTile and DetachTile rely on.
            draggableControl.IsMoved = true;
            draggableControl.IsMoving = tileBox.IsMoving;
            draggableControl.CheckBounds();
        }

        /// <summary>
        /// When the drag ends, the box's IsMoving value is copied to the bubble so both agree.
        /// </summary>
        private void OnTileBoxMoveEnded(object sender, MouseEventArgs e)
        {
            if (!(sender is TileBox tileBox))
            {
                return;
            }

            var draggableControl = m_tileBubbles
                .FirstOrDefault(x => x.Value.TileBox.Equals(tileBox))
                .Value
                .Bubble;
            if (draggableControl == null)
            {
                return;
            }

            draggableControl.IsMoving = tileBox.IsMoving;
        }


        /// <summary>
        /// Hovering the box applies the highlighted ellipse colours on its entity.
        /// </summary>
        private void OnTileBoxMouseOverRequested(object sender, EventArgs e)
        {
            if (!(sender is TileBox tileBox))
            {
                return;
            }

            AdjustEntityMapItemEllipse(tileBox, true);
        }

        /// <summary>
        /// Leaving the box restores the default ellipse on its entity.
        /// </summary>
        private void OnTileBoxMouseLeaveRequested(object sender, EventArgs e)
        {
            if (!(sender is TileBox tileBox))
            {
                return;
            }

            AdjustEntityMapItemEllipse(tileBox, false);
        }

        private void OnTileBoxGotFocus(object sender, EventArgs e)
        {
            if (sender is TileBox tileBox)
            {
                TileGotFocus?.Invoke(sender, tileBox.State);
            }
        }

        /// <summary>
        /// One event serves both live resizing and its end; only the end, signalled by
        /// DragCompletedEventArgs, clears IsResizing.
        /// </summary>
        private void OnTileBoxResizingRequested(object sender, EventArgs e)
        {
            if (!(sender is TileBox tileBox))
            {
                return;
            }
            
            var draggableControl = m_tileBubbles
                .FirstOrDefault(x => x.Value.TileBox.Equals(tileBox))
                .Value
                .Bubble;
            if (draggableControl == null)
            {
                return;
            }
            
            // Runs on every resize event, shifting a moved bubble so the edge opposite the one
            // being dragged stays put.
            ResizeBubble(draggableControl, tileBox);

            // The exact-type comparison means a subclass of DragCompletedEventArgs would be
            // treated as live resizing.
            if (e.GetType() == typeof(DragCompletedEventArgs))//only if it's dragCompletedEventargs, request save state
            {
                if (tileBox.IsResizingLeft || tileBox.IsResizingTop)
                {
                    // ResizeBubble moved a dragged bubble by writing Canvas Left/Top directly, so
                    // MovedOffset is resynced from the canvas once the resize finishes.
                    if (draggableControl.IsMoved)
                    {
                        draggableControl.MovedOffset = new Point(Canvas.GetLeft(draggableControl), Canvas.GetTop(draggableControl));
                    }
                }

                draggableControl.IsResizing = false;
                return;
            }
            
            draggableControl.IsResizing = true;
        }

        private void OnTileBoxCloseRequested(object sender, EventArgs e)
        {
            if (sender is TileBox tileBox)
            {
                // Clears the hover highlight before reporting the close.
                AdjustEntityMapItemEllipse(tileBox, false);

                var view = tileBox.View;
                if (view != null && TileClosed != null)
                {
                    TileClosed.Invoke(this, view);
                }
            }
        }

        private void OnTileBoxOpenRequested(object sender, EventArgs e)
        {
            if (sender is TileBox tileBox)
            {
                // Records the entity behind this box once, so later ellipse passes can hide its
                // ellipse after its tile is gone.
                var key = m_tileBubbles.FirstOrDefault(x => x.Value.TileBox.Equals(tileBox)).Key as EntityMapItem;

                if (key != null && !m_entitiesOnMap.Contains(key))
                {
                    m_entitiesOnMap.Add(key);
                }

                // First resets dirty bubbles and hides ellipses of entities without tiles, then
                // puts this box's entity in the unhovered state.
                AdjustEntityMapItemEllipse();
                AdjustEntityMapItemEllipse(tileBox, false);
            }
        }
        #endregion

        #region Detach & Unregister

        /// <summary>
        /// Detach and dispose all the view bubbles.
        /// </summary>
        public void DetachAll(Guid mapId = default(Guid))
        {
            // Notifications go first, then tiles; the default map id is Guid.Empty, which makes
            // DetachTile keep no copies of moved bubbles.
            DetachAllNotifications();
            DetachAllTiles(mapId);
        }

        public void DetachAllNotifications()
        {
            // Iterates a snapshot because DetachNotification removes entries, and changing the
            // dictionary mid-enumeration would throw.
            foreach (KeyValuePair<IMapObjectView, NotificationBubbleHost> x
                in m_notificationBubbles.ToArray())
            {
                DetachNotification(x.Key);
            }
        }

        public void DetachAllTiles(Guid mapId)
        {
            var views = m_tileBubbles.Keys;
            // ToList takes a snapshot for the same reason, since each DetachTile removes its key.
            DetachTile(views.ToList(), mapId);
        }

        /// <summary>
        /// Detach and dispose the view bubbles that
        /// belong to the specified view.
        /// </summary>
        public void Detach(IMapObjectView view)
        {
            // Detaches both bubble kinds for the one view; no moved-bubble copy is kept.
            Detach(new List<IMapObjectView> { view });
        }

        /// <summary>
        /// Detach and dispose the view bubbles that
        /// belong to the specified views.
        /// </summary>
        public void Detach(IList<IMapObjectView> views)
        {
            // A null list is ignored; each view is detached with Guid.Empty, so no BubbleKeeper
            // entries are written.
            if (views != null)
            {
                foreach (var view in views)
                {
                    DetachTile(view, Guid.Empty);
                    DetachNotification(view);
                }
            }
        }

        /// <summary>
        /// Takes in list of views to detach the tile bubble for.
        /// </summary>
        /// <param name="views">List of views to detach.</param>
        public void DetachTile(IList<IMapObjectView> views, Guid mapId)
        {
            // Each view goes through the map-aware overload, so moved bubbles are saved under
            // mapId.
            foreach (var view in views)
            {
                DetachTile(view, mapId);
            }
        }

        /// <summary>
        /// With a non-empty mapId, a dragged bubble is copied into that map's keeper first; with
        /// shouldKeepBubblesOpen a dragged bubble is then left attached and the method returns.
        /// </summary>
        public void DetachTile(IMapObjectView view, Guid mapId, bool shouldKeepBubblesOpen = false)
        {
            if (m_tileBubbles.TryGetValue(view, out TileBubbleHost tileBubble))
            {
                var viewBubbles = this.BubbleKeeper.FirstOrDefault(x => x.MapId == mapId);
                if (tileBubble.Bubble != null)
                {
                    if (tileBubble.Bubble.IsMoved && mapId != Guid.Empty)
                    {
                        if (viewBubbles != null)
                        {
                            // Only the first copy per view and map is kept; later detaches of the
                            // same view do not replace it.
                            if (!viewBubbles.PreviousBubbles.ContainsKey(view))
                            {
                                viewBubbles.PreviousBubbles.Add(view, tileBubble.Bubble.Copy());
                            }
                        }
                        else
                        {
                            // The first moved bubble saved for a map creates that map's keeper
                            // entry.
                            this.BubbleKeeper.Add(new BubbleKeeper()
                            {
                                MapId = mapId,
                                PreviousBubbles = new Dictionary<IMapObjectView, MapBubbleControl>()
                                {
                                    { view, tileBubble.Bubble.Copy() }
                                }
                            });
                        }
                    }

                    // Unmoved bubbles are always detached, even when shouldKeepBubblesOpen is
                    // true.
                    if (tileBubble.Bubble.IsMoved && shouldKeepBubblesOpen)
                    {
                        return;
                    }
                }

                DetachTile(view, tileBubble);
            }
        }

        /// <summary>
        /// Performs the actual teardown; the view may veto it through OnTileClosing, in which case
        /// nothing is removed and OnTileClosed is not called.
        /// </summary>
        private void DetachTile(IMapObjectView view, TileBubbleHost tileBubble)
        {
            var viewCallback = view as ITileMapObjectViewCallback;
            if (viewCallback != null)
            {
                var e = new CancelEventArgs();
                viewCallback.OnTileClosing(e);
                if (e.Cancel)
                {
                    return;
                }
            }

            var tileBox = tileBubble.TileBox;
            // Must run before the host is removed below, because HideEntityMapItemEllipse finds
            // the entity by scanning m_tileBubbles.
            HideEntityMapItemEllipse(tileBox);

            tileBubble.Detach();

            if (tileBox != null)
            {
                tileBox.CloseRequested -= OnTileBoxCloseRequested;
                tileBox.OpenRequested -= OnTileBoxOpenRequested;
                tileBox.DragRequested -= OnTileBoxMoveRequested;
                tileBox.DragEnded -= OnTileBoxMoveEnded;
                tileBox.PinRequested -= OnTileBoxPinRequested;
                tileBox.ResizeRequested -= OnTileBoxResizingRequested;
                tileBox.MouseOverRequested -= OnTileBoxMouseOverRequested;
                tileBox.MouseLeaveRequested -= OnTileBoxMouseLeaveRequested;
                tileBox.GotFocusOnMouseDown -= OnTileBoxGotFocus;
                // The box is reset and all its handlers removed before it returns to the pool, so
                // the next tile starts clean.
                tileBox.ResetSettings();
                PutTileBoxToPool(tileBox);
            }

            // Removal happens after the veto check, so a cancelled close leaves the host
            // registered.
            m_tileBubbles.Remove(view);

            // The entity's enter/leave delegates are removed using the instances stored at
            // creation.
            if (view is EntityMapItem entityMapItem &&
                m_entityMouseHandlers.TryGetValue(entityMapItem, out KeyValuePair<MouseEventHandler, MouseEventHandler> handlers))
            {
                entityMapItem.MouseEnter -= handlers.Key;
                entityMapItem.MouseLeave -= handlers.Value;
                m_entityMouseHandlers.Remove(entityMapItem);
            }
            if (viewCallback != null)
            {
                // Notified only after every piece of cleanup has finished.
                viewCallback.OnTileClosed();
            }
        }

        public void DetachNotification(IList<IMapObjectView> views)
        {
            foreach (var view in views)
            {
                DetachNotification(view);
            }
        }

        public void DetachNotification(IMapObjectView view)
        {
            // A view without a notification is ignored.
            var result = m_notificationBubbles.TryGetValue(view, out NotificationBubbleHost bubble);
            if (!result)
            {
                return;
            }

            // Unhooks IsVisibleChanged before detaching, so hiding the element later no longer
            // queues a Detach.
            UnsubscribeView(view);

            bubble.Detach();
            m_notificationBubbles.Remove(view);
        }
        #endregion

        #region Refresh
        public void RefreshBubbles()
        {
            RefreshTileBubbles();
            RefreshNotificationBubbles();
        }

        /// <summary>
        /// Pinned bubbles keep their size; the others have their bounds updated, then the box
        /// resized.
        /// </summary>
        public void UpdateBubbleBounds()
        {
            foreach (var bubble in m_tileBubbles)
            {
                if (!bubble.Value.Bubble.IsPinned)
                {
                    // Update the max width and height to new screen dimensions.
                    var content = bubble.Value.Bubble.BubbleContent;
                    // ResizeToFit receives the content's MaxWidth and MaxHeight as read after this
                    // update runs.
                    bubble.Value.Bubble.UpdateBubbleBounds();
                    bubble.Value.TileBox.ResizeToFit(content.MaxWidth, content.MaxHeight);
                }
            }
        }

        /// <summary>
        /// Asks each tile host to refresh; the dictionary is not changed here.
        /// </summary>
        public void RefreshTileBubbles()
        {
            foreach (var x in m_tileBubbles)
            {
                x.Value.Refresh();
            }
        }

        /// <summary>
        /// Same as RefreshTileBubbles, for notification hosts.
        /// </summary>
        public void RefreshNotificationBubbles()
        {
            foreach (var x in m_notificationBubbles)
            {
                x.Value.Refresh();
            }
        }

        #endregion

        #region Resizing bubble

        /// <summary>
        /// Only dragged bubbles are shifted; unmoved ones are not repositioned here.
        /// </summary>
        private static void ResizeBubble(MapBubbleControl draggableControl, TileBox tileBox)
        {
            // Scales the horizontal change by width over height: a change of 10 on a 300 by 200
            // tile gives 15. If ActualHeight is 0 this becomes infinite or NaN, every width test
            // below fails, and nothing moves.
            double tileMovedX = tileBox.CanvasChange.X * (tileBox.Tile.ActualWidth / tileBox.Tile.ActualHeight);

            if (tileBox.IsResizingLeft)
            {
                if (draggableControl.IsMoved)
                {
                    // Bounds are strict on both sides: with ActualWidth 300, MinWidth 100 and
                    // MaxWidth 600, a shift of 15 gives 285, which passes, and Left moves by minus
                    // 15.
                    if (tileBox.Tile.MinWidth < tileBox.Tile.ActualWidth - tileMovedX
                        && tileBox.Tile.MaxWidth > tileBox.Tile.ActualWidth - tileMovedX)
                    {
                        if (tileBox.Tile.MinHeight < tileBox.Tile.ActualHeight + tileBox.CanvasChange.Y
                            && tileBox.Tile.MaxHeight > tileBox.Tile.ActualHeight + tileBox.CanvasChange.Y)
                        {
                            Canvas.SetLeft(
                                draggableControl,
                                Canvas.GetLeft(draggableControl) - tileMovedX);
                            // A left-edge resize that applies returns here, so the top-edge branch
                            // is skipped.
                            return;
                        }
                    }
                }
            }

            if (tileBox.IsResizingTop)
            {
                if (draggableControl.IsMoved)
                {
                    if (tileBox.Tile.MinWidth < tileBox.Tile.ActualWidth - tileMovedX
                        && tileBox.Tile.MaxWidth > tileBox.Tile.ActualWidth - tileMovedX)
                    {
                        // For the top edge the height shrinks by CanvasChange.Y, the opposite sign
                        // from the left-edge height test above.
                        if (tileBox.Tile.MinHeight < tileBox.Tile.ActualHeight - tileBox.CanvasChange.Y)
                        {
                            if (tileBox.Tile.MaxHeight > tileBox.Tile.ActualHeight - tileBox.CanvasChange.Y)
                            {
                                // Top shifts by CanvasChange.Y and Left by plus tileMovedX, the
                                // opposite sign from the left-edge case.
                                Canvas.SetTop(
                                    draggableControl,
                                    Canvas.GetTop(draggableControl) + tileBox.CanvasChange.Y);
                                Canvas.SetLeft(
                                    draggableControl,
                                    Canvas.GetLeft(draggableControl) + tileMovedX);
                            }
                        }
                    }
                }
            }
        }
        #endregion

        #region Highlight Route

        /// <summary>
        /// Restores the default ellipse for every dirty bubble, then collapses ellipses of recorded
        /// entities that no longer have a tile.
        /// </summary>
        private void AdjustEntityMapItemEllipse()
        {
            foreach (MapBubbleControl mbubble in m_tileBubbles.Values.Select(x => x.Bubble))
            {
                if (mbubble.IsDirty)
                {
                    // If a dirty bubble's view is not an EntityMapItem, the method returns at
                    // once, skipping the remaining bubbles and the hiding pass.
                    if (!(m_tileBubbles.FirstOrDefault(x => Equals(x.Value.Bubble, mbubble)).Key
                          is EntityMapItem entityMapItem))
                    {
                        return;
                    }

                    ResetDefaultEllipse(entityMapItem);
                }
            }

            // Hide remaining Ellipses
            foreach (var entity in m_entitiesOnMap)
            {
                // Entities that still have a tile keep their ellipses untouched.
                if (m_tileBubbles.ContainsKey(entity))
                {
                    continue;
                }

                if (entity.EllipseSelection != null)
                {
                    entity.EllipseSelection.Visibility = Visibility.Collapsed;
                }
                if (entity.BackgroundEllipse != null)
                {
                    entity.BackgroundEllipse.Visibility = Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// Does nothing when no tile hosts this box or the hosting view is not an EntityMapItem;
        /// otherwise both ellipses are collapsed.
        /// </summary>
        public void HideEntityMapItemEllipse(TileBox tileBox)
        {
            if (!(m_tileBubbles.FirstOrDefault(x => x.Value.TileBox.Equals(tileBox)).Key
                    is EntityMapItem entityMapItem))
            {
                return;
            }

            if (entityMapItem.EllipseSelection != null)
            {
                entityMapItem.EllipseSelection.Visibility = Visibility.Collapsed;
            }
            if (entityMapItem.BackgroundEllipse != null)
            {
                entityMapItem.BackgroundEllipse.Visibility = Visibility.Collapsed;
            }
        }

        private void AdjustEntityMapItemEllipse(TileBox tileBox, bool isHovered)
        {
            if (m_tileBubbles == null)
            {
                return;
            }

            // The host is found twice by the same linear scan, once for its key and once for its
            // bubble.
            var entityMapItem = m_tileBubbles
                .FirstOrDefault(x => x.Value.TileBox.Equals(tileBox))
                .Key
                as EntityMapItem;
            var draggableControl = m_tileBubbles
                .FirstOrDefault(x => x.Value.TileBox.Equals(tileBox))
                .Value?
                .Bubble;

            // Without an entity, a bubble or a selection ellipse there is nothing to recolour.
            if (entityMapItem == null || draggableControl == null || entityMapItem.EllipseSelection == null)
            {
                return;
            }

            // Only a visible selection gets the hover colours of black background and yellow
            // stroke. In every other case the default is restored, which makes the selection
            // visible again.
            if (entityMapItem.EllipseSelection.Visibility == Visibility.Visible)
            {
                if (isHovered)
                {
                    if (entityMapItem.BackgroundEllipse != null)
                    {
                        entityMapItem.BackgroundEllipse.Visibility = Visibility.Visible;
                        entityMapItem.BackgroundEllipse.Stroke = new SolidColorBrush(
                            System.Windows.Media.Colors.Black);
                    }

                    entityMapItem.EllipseSelection.Stroke = new SolidColorBrush(
                        System.Windows.Media.Colors.Yellow);
                }
                else
                {
                    ResetDefaultEllipse(entityMapItem);
                }
            }
            else
            {
                ResetDefaultEllipse(entityMapItem);
            }
        }

        /// <summary>
        /// Needs an applied template; it shows the selection with a DodgerBlue stroke at 0.5
        /// opacity, then calls OnApplyTemplate on the item.
        /// </summary>
        private static void ResetDefaultEllipse(EntityMapItem entityMapItem)
        {
            if (entityMapItem.EllipseSelection == null || entityMapItem.Template == null)
            {
                return;
            }

            entityMapItem.EllipseSelection.Visibility = Visibility.Visible;
            entityMapItem.EllipseSelection.Stroke = new SolidColorBrush(System.Windows.Media.Colors.DodgerBlue);
            entityMapItem.EllipseSelection.Stroke.Opacity = 0.5;
            entityMapItem.OnApplyTemplate();
        }
        #endregion

        /// <summary>
        /// Only views that are UIElements can be watched; other view types never trigger the
        /// auto-detach.
        /// </summary>
        private void SubscribeView(IMapObjectView view)
        {
            if (view is UIElement e)
            {
                e.IsVisibleChanged += OnElementIsVisibleChanged;
            }
        }

        private void UnsubscribeView(IMapObjectView view)
        {
            if (view is UIElement e)
            {
                e.IsVisibleChanged -= OnElementIsVisibleChanged;
            }
        }

        /// <summary>
        /// Becoming visible does nothing. Becoming hidden queues Detach on the application
        /// dispatcher, so both bubble kinds are removed after this handler returns.
        /// </summary>
        private void OnElementIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (!(sender is IMapObjectView view))
            {
                return;
            }

            if (!(bool)e.NewValue)
            {
                Application.Current.Dispatcher.BeginInvoke(new Action(() => Detach(view)));
            }
        }

        #region Dispose
        /// <summary>
        /// Only the disposing path does work. DetachAll runs first so detached TileBoxes land in
        /// the pool and are disposed with it; a tile whose close was vetoed keeps its box.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                DetachAll();
                lock (m_tileBoxPool)
                {
                    foreach (var x in m_tileBoxPool)
                    {
                        x.Dispose();
                    }
                    m_tileBoxPool.Clear();
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
            // Dispose(true) already did the work, so the finalizer is not needed.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Calls Dispose(false), which takes no action.
        /// </summary>
        ~BubbleManager()
        {
            Dispose(false);
        }
        #endregion
    }
}
