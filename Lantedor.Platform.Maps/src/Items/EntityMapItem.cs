using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using Lantedor.Extensions;
using Lantedor.Epsilon.Common.Interfaces.Pages;
using Lantedor.Platform.Common.Core;
using Lantedor.Platform.Common.Enumerations;
using Lantedor.Platform.Interfaces;
using Lantedor.Platform.Interfaces.Maps;
using Lantedor.Platform.Maps.Helpers;
using Lantedor.Platform.Maps.MapObjects;
using Lantedor.Platform.Windows.Data.StateColors;
using Lantedor.Mapping.Controls;
using Lantedor.Mapping.Interface;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.Fields;
using Lantedor.Synergis.Common.Interfaces.Services;
using Lantedor.Synergis.Common.Interfaces.Tiles;
using Lantedor.Synergis.Routables.Events;
using Lantedor.Workspace;
using Lantedor.Workspace.Interfaces;
using Lantedor.Workspace.Options;

namespace Lantedor.Platform.Maps.Items
{
    using IWorkspace = Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace;
    using IMapObject = Lantedor.Platform.Interfaces.Maps.IMapObject;
    /// <summary>
    /// Represents an entity on a map
    /// </summary>
    /// <seealso cref="Lantedor.Platform.Maps.Items.IdentityItem" />
    /// <seealso cref="ITileMapObjectView" />
    public abstract class EntityMapItem : IdentityItem, ITileMapObjectView, IOverrideLayerIdSupport
    {
        /// <summary>
        /// The background ellipse dependency property.
        /// </summary>
        public static readonly DependencyProperty BackgroundEllipseProperty = DependencyProperty.Register(
            "BackgroundEllipse", typeof(Ellipse), typeof(EntityMapItem), new PropertyMetadata(null));

        /// <summary>
        /// The bubble entity fields property
        /// </summary>
        public static readonly DependencyProperty BubbleEntityFieldsProperty = DependencyProperty.Register(
            "BubbleEntityFields", typeof(object), typeof(EntityMapItem), new PropertyMetadata(null));

        /// <summary>
        /// The ellipse selection dependency property.
        /// </summary>
        public static readonly DependencyProperty EllipseSelectionProperty = DependencyProperty.Register(
            "EllipseSelection", typeof(Ellipse), typeof(EntityMapItem), new PropertyMetadata(null));

        /// <summary>
        /// The icon dependency property.
        /// </summary>
        public static readonly DependencyProperty IconProperty =
            DependencyProperty.Register("Icon", typeof(ImageSource), typeof(EntityMapItem));

        /// <summary>
        /// The is online dependency property.
        /// </summary>
        public static readonly DependencyProperty IsOnlineProperty =
            DependencyProperty.Register(
                "IsOnline", typeof(bool), typeof(EntityMapItem), new PropertyMetadata(true, OnPropertyIsOnlineChanged));

        /// <summary>
        /// The state color dependency property.
        /// </summary>
        public static readonly DependencyProperty StateColorProperty = DependencyProperty.Register(
            "StateColor", typeof(Brush), typeof(EntityMapItem), new PropertyMetadata(null));

        /// <summary>
        /// The maximum size in pixels
        /// </summary>
        public readonly Point MaxSize = new Point(48, 48);

        /// <summary>
        /// The maintenance state brush
        /// </summary>
        public readonly Brush MaintenanceStateBrush = new SolidColorBrush(Color.FromArgb(96, 255, 165, 0));

        /// <summary>
        /// The offline state brush
        /// </summary>
        public readonly Brush OfflineStateBrush = new SolidColorBrush(Color.FromArgb(96, 255, 51, 51));

        /// <summary>
        /// The warning state brush
        /// </summary>
        public readonly Brush WarningStateBrush = new SolidColorBrush(Color.FromArgb(96, 255, 230, 0));

        /// <summary>
        /// In this class it is assigned only by RefreshCustomIcon, and only when the entity has a
        /// non-empty custom icon.
        /// </summary>
        protected Guid m_customIconId;

        /// <summary>
        /// Initializes a new instance of the <see cref="EntityMapItem"/> class.
        /// </summary>
        protected EntityMapItem()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EntityMapItem"/> class.
        /// </summary>
        /// <param name="entityId">The entity identifier.</param>
        protected EntityMapItem(Guid entityId)
        {
            EntityId = entityId;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EntityMapItem"/> class.
        /// </summary>
        /// <param name="entity">The entity.</param>
        protected EntityMapItem(MOEntity entity) : base(entity)
        {
            // A null Link is stored as Guid.Empty. The click, cursor, event and save logic treat
            // that value as unlinked.
            EntityId = entity.Link ?? Guid.Empty;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EntityMapItem"/> class.
        /// </summary>
        /// <param name="entity">The entity.</param>
        /// <param name="signalReadyOnLoad">If true, this item becomes ready after loading itself. Otherwise, the item will be ready once MapReady will be called.</param>
        protected EntityMapItem(MOEntity entity, bool signalReadyOnLoad = true) : base(entity, signalReadyOnLoad)
        {
            EntityId = entity.Link ?? Guid.Empty;
        }

        /// <summary>
        /// Represents the method that handles the closing of an entity bubble.
        /// </summary>
        /// <param name="entityGuid">The entity identifier.</param>
        public delegate void EntityGuidEventArgs(Guid entityGuid);

        /// <summary>
        /// Occurs when [entity bubble closed].
        /// </summary>
        public event EntityGuidEventArgs EntityBubbleClosed;

        /// <summary>
        /// Occurs when [location changed].
        /// </summary>
        public event EventHandler LocationChanged;

        /// <summary>
        /// Gets or sets the background ellipse.
        /// </summary>
        /// <value>
        /// The background ellipse.
        /// </value>
        public Ellipse BackgroundEllipse
        {
            get
            {
                return (Ellipse)GetValue(BackgroundEllipseProperty);
            }
            set
            {
                SetValue(BackgroundEllipseProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the bubble's entity fields.
        /// </summary>
        /// <value>
        /// The bubble's entity fields.
        /// </value>
        public object BubbleEntityFields
        {
            get
            {
                return GetValue(BubbleEntityFieldsProperty);
            }
            set
            {
                SetValue(BubbleEntityFieldsProperty, value);
            }
        }

        /// <summary>
        /// Gets a value indicating whether can rotate.
        /// </summary>
        /// <value>
        ///   <c>true</c> if gets a value indicating whether can rotate; otherwise, <c>false</c>.
        /// </value>
        public override bool CanRotate
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Gets or sets the selection ellipse.
        /// </summary>
        /// <value>
        /// The selection ellipse.
        /// </value>
        public Ellipse EllipseSelection
        {
            get
            {
                return (Ellipse)GetValue(EllipseSelectionProperty);
            }
            set
            {
                SetValue(EllipseSelectionProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the icon.
        /// </summary>
        /// <value>
        /// The icon.
        /// </value>
        public ImageSource Icon
        {
            get
            {
                return (ImageSource)GetValue(IconProperty);
            }
            set
            {
                SetValue(IconProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is automatic scale.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is automatic scale; otherwise, <c>false</c>.
        /// </value>
        public override bool IsAutoScale
        {
            get
            {
                // The containing visuals layer decides auto scale. The global entity setting
                // applies only when the item is not in such a layer.
                if (VisualParent is MapVisualsLayer visualsLayer)
                {
                    return visualsLayer.IsAutoScale;
                }

                return MapsHelper.AutoScaleEntities;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is fixed ratio.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is fixed ratio; otherwise, <c>false</c>.
        /// </value>
        public override bool IsFixedRatio
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is fixed size.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is fixed size; otherwise, <c>false</c>.
        /// </value>
        public override bool IsFixedSize
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is online.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is online; otherwise, <c>false</c>.
        /// </value>
        public bool IsOnline
        {
            get
            {
                return (bool)GetValue(IsOnlineProperty);
            }
            set
            {
                SetValue(IsOnlineProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the color of the state.
        /// </summary>
        /// <value>
        /// The color of the state.
        /// </value>
        public Brush StateColor
        {
            get
            {
                return (Brush)GetValue(StateColorProperty);
            }
            set
            {
                SetValue(StateColorProperty, value);
            }
        }

        /// <summary>
        /// Gets a value indicating whether [should resize move element].
        /// </summary>
        /// <value>
        /// <c>true</c> if [should resize move element]; otherwise, <c>false</c>.
        /// </value>
        public override bool ShouldResizeMoveElement
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance support automatic scale.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance support automatic scale; otherwise, <c>false</c>.
        /// </value>
        public override bool SupportsAutoScale
        {
            get
            {
                // This is false when there is no map engine or the map is not geo-localized.
                return MapEngine?.IsGeoLocalized == true;
            }
        }

        /// <summary>
        /// Gets a value indicating whether [supports identity].
        /// </summary>
        /// <value>
        /// <c>true</c> if [supports identity]; otherwise, <c>false</c>.
        /// </value>
        public override bool SupportsIdentity
        {
            get
            {
                return true;
            }
        }

        /// <inheritdoc/>
        public override List<Guid> RelatedItemIds
        {
            get
            {
                // A new list is built on each call. It holds EntityId even when the item is
                // unlinked.
                return new List<Guid>() { EntityId };
            }
        }

        /// <inheritdoc />
        public Guid OverrideLayerId { get; set; }

        /// <inheritdoc />
        double Lantedor.Platform.Interfaces.Maps.IMapObjectView.ActualHeight
        {
            get
            {
                return ActualHeight;
            }
        }

        /// <inheritdoc />
        double Lantedor.Platform.Interfaces.Maps.IMapObjectView.ActualWidth
        {
            get
            {
                return ActualWidth;
            }
        }

        /// <inheritdoc />
        Visibility Lantedor.Platform.Interfaces.Maps.IMapObjectView.Visibility
        {
            get => Visibility;
            set => Visibility = value;
        }

        /// <summary>
        /// Called when [property is online changed].
        /// </summary>
        /// <param name="d">The dependency object.</param>
        /// <param name="e">The <see cref="DependencyPropertyChangedEventArgs" /> instance containing the event data.</param>
        private static void OnPropertyIsOnlineChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is EntityMapItem entityView)
            {
                // The value is always a bool because the property is registered with that type.
                // Subclasses react through the virtual hook.
                entityView.OnIsOnlineChanged((bool)e.NewValue);
            }
        }

        /// <summary>
        /// Called when is online changed.
        /// </summary>
        /// <param name="newValue">if set to <c>true</c> [new value].</param>
        protected virtual void OnIsOnlineChanged(bool newValue) { }

        /// <summary>
        /// Called when [loaded].
        /// </summary>
        protected override void OnLoaded()
        {
            base.OnLoaded();
            // The custom icon lookup runs after the base load step. Items with no custom icon keep
            // their current Icon.
            RefreshCustomIcon();
        }

        /// <inheritdoc />
        protected override void OnEntityIdChanged()
        {
            // This records whether a tile was showing for this item before the change. It is read
            // before the filter update and before Update runs.
            bool closeBubble = false;

            if (MapHost?.Monitoring != null && MapHost.IsMonitoring)
            {
                closeBubble = MapHost.HasTile(this);
                // While monitoring, the monitor filter is refreshed because the id this item
                // follows has changed.
                MapHost.UpdateEntityMonitorFilter();
            }

            // This recomputes IsOnline and StateColor for the new id. Update itself does not
            // dereference the null argument.
            Update(null);

            // The open tile still holds content for the old id. It is hidden and then displayed
            // again with content built for the new EntityId.
            if (Workspace != null && closeBubble)
            {
                // reopen bubble
                var tileContentService = ((IWorkspace)Workspace).Services.Get<ITileContentBuilderService>();
                if (MapHost != null && tileContentService != null)
                {
                    MapHost.HideTile(this, false);
                    var content = tileContentService.Build(EntityId);
                    MapHost.DisplayTile(this, content, false);
                }
            }
        }

        /// <summary>Invoked when an unhandled <see cref="E:System.Windows.Input.Mouse.MouseLeave"></see> attached event reaches an element in its route that is derived from this class. Implement this method to add class handling for this event.</summary>
        /// <param name="e">The <see cref="T:System.Windows.Input.MouseEventArgs"></see> that contains the event data.</param>
        protected override void OnMouseLeave(MouseEventArgs e)
        {
            // A Cross cursor is left as is. Any other cursor is reset to Arrow when the mouse
            // leaves.
            if (this.Cursor != Cursors.Cross)
            {
                this.Cursor = Cursors.Arrow;
            }

            base.OnMouseLeave(e);
        }

        /// <summary>Invoked when an unhandled <see cref="E:System.Windows.Input.Mouse.PreviewMouseMove"></see> attached event reaches an element in its route that is derived from this class. Implement this method to add class handling for this event.</summary>
        /// <param name="e">The <see cref="T:System.Windows.Input.MouseEventArgs"></see> that contains the event data.</param>
        protected override void OnPreviewMouseMove(MouseEventArgs e)
        {
            // Designer mode or a linked entity switches to Hand even when the cursor is Cross. The
            // Cross check guards only the content-only case.
            if (IsInDesignerMode || EntityId != Guid.Empty || (HasContent && this.Cursor != Cursors.Cross))
            {
                this.Cursor = Cursors.Hand;
            }

            base.OnPreviewMouseMove(e);
        }

        /// <inheritdoc />
        protected override void OnTransitionFadeOutCompleted(object sender, EventArgs eventArgs)
        {
            base.OnTransitionFadeOutCompleted(sender, eventArgs);

            // This is raised only once the fade-out has finished and the bubble is no longer
            // visible. A bubble shown again during the fade does not raise it.
            if (!IsBubbleVisible && EntityBubbleClosed != null)
            {
                EntityBubbleClosed.Invoke(EntityId);
            }
        }

        /// <inheritdoc />
        public override void HideTile(bool shouldKeepBubblesOpen = false)
        {
            base.HideTile(shouldKeepBubblesOpen);

            // Whether the fields are cleared depends on the KeepBubbleOpen property, not on the
            // shouldKeepBubblesOpen argument.
            if (!KeepBubbleOpen)
            {
                 BubbleEntityFields = null;
            }
        }

        /// <summary>
        /// Gets whether an update is required following an event received.
        /// </summary>
        /// <param name="updateData">The event data.</param>
        /// <returns>True if an update is required; false otherwise.</returns>
        public override bool IsUpdateRequired(EventUpdateData updateData)
        {
            var result = base.IsUpdateRequired(updateData);

            // For this entity, a running-state or maintenance change forces an update even when
            // the base says none is needed. Events for other entities defer to the base result.
            if (updateData.EntityGuid == m_entityId)
            {
                result |= updateData.ValidFlag.HasFlag(ValidFlags.RunningState)
                    || updateData.ValidFlag.HasFlag(ValidFlags.Maintenance);
            }

            return result;
        }

        /// <inheritdoc />
        public override IEnumerable<PrefetchQueryData> Prefetch()
        {
            // This requests the maintenance and running-state data that Update reads through the
            // entity manager.
            return new List<PrefetchQueryData>()
            {
                new PrefetchQueryData(m_entityId, ValidFlags.Maintenance | ValidFlags.RunningState
                                                                         | ValidFlags.Partial | ValidFlags.Internal)
            };
        }

        /// <summary>
        /// Updates the state of this map item.
        /// </summary>
        /// <param name="updateData">The update data.</param>
        public override void Update(EventUpdateData updateData)
        {
            base.Update(updateData);

            // With no proxy or no logon the method returns before touching IsOnline or StateColor,
            // so both keep their previous values.
            if (Proxy == null || !Proxy.Login.IsLoggedOn)
            {
                return;
            }

            var isInMaintenance = false;
            // If the entity cannot be found, IsOnline ends up false but StateColor is left as it
            // was.
            var isOnline = false;
            if (Proxy.EntityManager.GetEntity<IBOEntity>(m_entityId) is IBOEntity entity)
            {
                isInMaintenance = entity.Maintenance.IsEnabled;
                // Any running state other than Unknown counts as online, including Error.
                isOnline = entity.RunningState != RunningState.Unknown;

                // The state is copied into locals so the queued action uses the values read in
                // this call, not a later read.
                var runningState = entity.RunningState;

                // StateColor is queued on the dispatcher, so it changes after IsOnline is set
                // below. IsOnline is a dependency property set directly, so Update has to run on
                // this item's dispatcher thread.
                Dispatcher.BeginInvoke(new Action(
                (() =>
                {
                    // The checks run in order of precedence: offline, then maintenance, then
                    // error, then no tint. A unit that is both in maintenance and in the Unknown
                    // state shows the offline brush.
                    if (runningState == RunningState.Unknown)
                    {
                        StateColor = OfflineStateBrush;
                        return;
                    }

                    if (isInMaintenance)
                    {
                        StateColor = MaintenanceStateBrush;
                        return;
                    }

                    if (runningState == RunningState.Error)
                    {
                        StateColor = WarningStateBrush;
                        return;
                    }

                    StateColor = Brushes.Transparent;
                })));
            }

            IsOnline = isOnline;
        }

        /// <summary>
        /// Retrieves the content to show in the tile, if any.
        /// </summary>
        /// <returns>The content to show in the tile, null if none.</returns>
        public virtual ITileContentGroup RetrieveContent()
        {
            // This is null when the workspace has no tile content service or the service builds
            // nothing.
            ITileContentGroup content = null;
            var tileContentService = ((IWorkspace)Workspace).Services.Get<ITileContentBuilderService>();
            if (tileContentService != null)
            {
                content = tileContentService.Build(m_entityId);
            }

            return content;
        }

        /// <summary>
        /// Sets the position.
        /// </summary>
        /// <param name="mapEngine">The map engine.</param>
        public override void SetPosition(IMapEngine mapEngine)
        {
            if (mapEngine == null)
            {
                return;
            }

            // Because of the animation canvas events, the measures can be invalidated.
            // It needs to be recalculated, otherwise actual height and width are zero.
            if (!IsMeasureValid)
            {
                UpdateLayout();
            }

            var width = ActualWidth;
            var height = ActualHeight;
            double left = 0;
            double top = 0;
            // When the desired size matches the set size, the rectangle uses that size and is
            // centred around the rendered size. For example, Width 30 and ActualWidth 24 give left
            // = 3, so the rect starts 3 px left of the canvas position and is 30 wide.
            if (DesiredPosition.Width == Width
                && DesiredPosition.Height == Height)
            {
                width = DesiredPosition.Width;
                height = DesiredPosition.Height;
                left = (DesiredPosition.Width - ActualWidth) / 2;
                top = (DesiredPosition.Height - ActualHeight) / 2;
            }

            // Before the first layout ActualWidth is 0, so the set Width is used instead. For
            // example, ActualWidth 0 and Width 30 give a placement width of 30.
            var placementWidth = ActualWidth == 0 && !double.IsNaN(Width) ? Width : width;
            var placementHeight = ActualHeight == 0 && !double.IsNaN(Height) ? Height : height;

            var position = new System.Windows.Point(Canvas.GetLeft(this), Canvas.GetTop(this));
            
            var rect = new Rect(position.X - left, position.Y - top, placementWidth, placementHeight);
            // The rectangle is passed as two points, top-left then bottom-right. That overload
            // also raises LocationChanged.
            SetPosition(mapEngine, new PointCollection { rect.TopLeft, rect.BottomRight });
        }

        /// <summary>
        /// Gets if a item explicitly supports an event.
        /// </summary>
        /// <param name="fields">The fields identifying the event.</param>
        /// <returns>True if this item accepts this event; false otherwise</returns>
        public override bool SupportsEvent(FieldsCollection fields)
        {
            if (fields == null || Workspace == null)
            {
                return false;
            }

            // An unlinked item never accepts events.
            if (EntityId.Equals(Guid.Empty))
            {
                return false;
            }

            // A source event or an event attached to an alarm is accepted outright. Otherwise the
            // event is accepted only when the alarm-links option is on and the fields link to this
            // entity.
            if (!MapFieldsCollectionHelper.IsSourceOf(EntityId, fields) && !MapFieldsCollectionHelper.IsAttachedToAlarm(Workspace, EntityId, fields))
            {
                var displayAlarmLinks = GetDisplayAlarmsLinks();

                return displayAlarmLinks && MapFieldsCollectionHelper.IsLinkOfEntity(Workspace, fields, new List<Guid>() { EntityId });
            }

            return true;
        }

        /// <summary>
        /// <para>Sets the position of this item on a mapEngine</para>
        /// </summary>
        /// <param name="mapEngine">The mapEngine where the item will be positioned</param>
        /// <param name="points">that will be used to position this item on the map</param>
        public override void SetPosition(IMapEngine mapEngine, PointCollection points)
        {
            base.SetPosition(mapEngine, points);
            // This is raised after every positioning, including the rectangle-based overload
            // above.
            LocationChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        protected override void Init()
        {
            base.Init();

            // The default size is 30×30, capped at the 48×48 of MaxSize.
            Height = 30;
            Width = 30;
            MaxHeight = MaxSize.Y;
            MaxWidth = MaxSize.X;
        }

        /// <summary>
        /// Fills the map object with itself.
        /// </summary>
        /// <param name="obj">The object.</param>
        protected override void FillMapObject(IMapObject obj)
        {
            base.FillMapObject(obj);

            if (obj is MOEntity entity)
            {
                // Link is reset first so that an empty EntityId is saved as null rather than
                // Guid.Empty. The constructors read a null Link back as Guid.Empty, so the round
                // trip keeps the same value.
                entity.Link = null;
                if (EntityId != Guid.Empty)
                {
                    entity.Link = EntityId;
                }

                // This is null when ItemStateColors is null. Otherwise only the entries that are
                // IStateColor are copied.
                entity.StateColors = ItemStateColors?.OfType<IStateColor>().ToList();
                // Only a solid brush can be stored as a color. For any other brush, the entity's
                // Background keeps whatever it already held.
                if (Background is SolidColorBrush background)
                {
                    entity.Background = background.Color;
                }

                entity.IsStateVisible = IsStateVisible;
            }
        }

        /// <summary>
        /// Handles the drag.
        /// </summary>
        /// <returns></returns>
        protected override bool HandleDrag()
        {
            // This returns false when there is no content service, no draggable object, or no
            // host.
            var tileContentService = ((IWorkspace)Workspace).Services.Get<ITileContentBuilderService>();

            if (tileContentService != null)
            {
                var dataObject = tileContentService.BuildDraggableObject(EntityId, this, ContentTypes.Default);
                if (dataObject != null && MapHost != null)
                {
                    MapHost.PerformDrag(this, dataObject, DragDropEffects.Copy | DragDropEffects.Move);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Handles the single click.
        /// </summary>
        /// <returns>True if the selection completed successfully, false otherwise.</returns>
        protected override bool HandleSingleClick()
        {
            // The base click handling always runs. Its result is returned only when there is no
            // host or no linked entity.
            var baseResult = base.HandleSingleClick();
            if (MapHost != null && EntityId != Guid.Empty)
            {
                MapEntityAction? entityAction = GetEntityAction("MapEntityActionOnSelection");

                // A missing option, or a value matching none of the cases, falls back to opening
                // the tile.
                if (entityAction != null)
                {
                    switch (entityAction)
                    {
                        case MapEntityAction.OpenTile:
                            return OpenTile();

                        case MapEntityAction.SelectOnMap:
                            return SingleSelection();

                        case MapEntityAction.DisplayOnMonitor:
                        case MapEntityAction.DisplayOnMultiSessionMonitor:
                            var monitorIdOnSelection = GetEntityActionMonitorId("MapEntityActionMonitorIdOnSelection");
                            // Only the multi-session action allows display on a remote monitor
                            // session.
                            return DisplayOnSpecificMonitor(monitorIdOnSelection, MapEntityAction.DisplayOnMultiSessionMonitor == entityAction);
                    }
                }

                return OpenTile();
            }

            return baseResult;
        }

        /// <summary>
        /// Handles the double click.
        /// </summary>
        /// <returns>True if the selection completed successfully, false otherwise.</returns>
        protected override bool HandleDoubleClick()
        {
            // The base result is ignored here. SelectOnMap reports the double click as not
            // handled.
            base.HandleDoubleClick();
            MapEntityAction? entityAction = GetEntityAction("MapEntityActionOnDoubleClick");
            if (entityAction != null)
            {
                switch (entityAction)
                {
                    case MapEntityAction.SelectOnMap:
                        return false;

                    case MapEntityAction.DisplayOnMonitor:
                    case MapEntityAction.DisplayOnMultiSessionMonitor:
                        var monitorIdOnDoubleClick = GetEntityActionMonitorId("MapEntityActionMonitorIdOnDoubleClick");
                        return DisplayOnSpecificMonitor(monitorIdOnDoubleClick, MapEntityAction.DisplayOnMultiSessionMonitor == entityAction);
                }
            }

            // This is reached for OpenTile as well, so a double click displays the entity instead
            // of opening its tile.
            return Display();
        }

        /// <summary>
        /// Displays the specified entity.
        /// </summary>
        /// <returns>True if the display succeeded; false otherwise.</returns>
        protected virtual bool Display()
        {
            if (MapHost != null)
            {
                MapHost.DisplayEntity(EntityId);
                return true;
            }

            return false;
        }

        /// <summary>Displays the specified entity on a specific monitor</summary>
        /// <param name="monitorId">the monitor id</param>
        /// <param name="allowRemoteMonitor">Set to true to allow this item to be displayed on a remote monitor session.</param>
        /// <returns>True if the display succeeded; false otherwise.</returns>
        protected virtual bool DisplayOnSpecificMonitor(int monitorId, bool allowRemoteMonitor = false)
        {
            if (MapHost == null || Workspace == null)
            {
                return false;
            }

            // The remote path ignores both the 0 monitor id and the multiple-monitor setting.
            if (allowRemoteMonitor)
            {
                MapHost.DisplayEntities(EntityId.ObjectToList(), monitorId, false, true);
                return true;
            }

            // A monitor id of 0, which is what a missing or unparsable option yields, or a
            // single-monitor workspace uses the default display.
            if (monitorId != 0 && ((IWorkspace)Workspace).IsMultipleMonitor)
            {
                MapHost.DisplayEntity(EntityId, monitorId);
            }
            else
            {
                MapHost.DisplayEntity(EntityId);
            }

            return true;
        }

        /// <summary>
        /// Refreshes the icon.
        /// </summary>
        protected virtual void RefreshCustomIcon()
        {
            Guid entityGuid = EntityId;
            IBOEntity entity = Proxy?.EntityManager?.GetEntity<IBOEntity>(entityGuid);
            // Icon and m_customIconId change only when the entity has a custom icon. Otherwise
            // both keep their previous values.
            if (entity != null && entity.CustomIcon != Guid.Empty)
            {
                m_customIconId = entity.CustomIcon;
                Icon = EntityImage.GetLargeImage(Proxy, entityGuid, false);
            }
        }

        /// <summary>
        /// Updates the color of the background.
        /// </summary>
        protected virtual void UpdateBackgroundState()
        {
            // Only items backed by an MOEntity carry state colors.
            if (!(MapObject is MOEntity))
            {
                return;
            }

            // IMAP states/colors
            if (IsInDesignerMode == false && Proxy != null)
            {
                // Background becomes null when the helper returns a brush that is not a
                // SolidColorBrush.
                Background = ColorHelper.GetShapeColor(Proxy, m_entityId, ItemStateColors, ((MapObjects.MapObject)MapObject).Background) as SolidColorBrush;
                IsStateVisible = ColorHelper.GetVisibility(Proxy, m_entityId, ItemStateColors);
                // This is applied after IsStateVisible is updated, so it sees the new value.
                ApplyVisibility();
            }
            else if (IsInDesignerMode)
            {
                IsStateVisible = true;
            }
        }

        /// <summary>
        /// Gets the entity action monitor identifier.
        /// </summary>
        /// <param name="optionName">Name of the option.</param>
        /// <returns>The selected monitor id if available, 0 otherwise</returns>
        protected int GetEntityActionMonitorId(string optionName)
        {
            if (Workspace == null)
            {
                return 0;
            }

            var mapOptions = ((IWorkspace)Workspace).Options[MapOptionExtensionName];
            // The option value is parsed from its string form. For example, "2" gives 2, and
            // anything unparsable gives 0.
            if (mapOptions != null && mapOptions[optionName] != null && int.TryParse(mapOptions[optionName].ToString(), out int monitorIdOnSelection))
            {
                return monitorIdOnSelection;
            }

            return 0;
        }

        /// <summary>
        /// Gets the entity action.
        /// </summary>
        /// <param name="optionName">Name of the option.</param>
        /// <returns>The entity action if available, null otherwise</returns>
        protected MapEntityAction? GetEntityAction(string optionName)
        {
            if (Workspace == null)
            {
                return null;
            }

            var mapOptions = ((IWorkspace)Workspace).Options[MapOptionExtensionName];
            // Enum.TryParse is case-sensitive here. It also accepts a numeric string, even one
            // that matches no defined action; the callers' switches then fall through to their
            // defaults.
            if (mapOptions != null && mapOptions[optionName] != null && Enum.TryParse(mapOptions[optionName].ToString(), out MapEntityAction entityAction))
            {
                return entityAction;
            }

            return null;
        }

        /// <summary>
        /// Gets if the entity should display its links on selection.
        /// </summary>
        /// <returns>True if its links should be displayed, false otherwise</returns>
        protected bool GetDisplayAlarmsLinks()
        {
            var mapOptions = ((IWorkspace)Workspace)?.Options[MapOptionExtensionName];
            // This is false when there is no workspace, no map options or no value for the option.
            return mapOptions != null && mapOptions["MapDisplayAlarmsLinks"] != null && (bool)mapOptions["MapDisplayAlarmsLinks"];
        }

        /// <summary>
        /// Perform a single selection
        /// </summary>
        /// <returns>False if not applicable, true otherwise</returns>
        protected virtual bool SingleSelection()
        {
            // The base selection does nothing and reports success.
            return true;
        }

        /// <summary>
        /// Opens the tile.
        /// </summary>
        /// <returns>
        ///   <c>True</c> if the tile was opened/closed successfully, <c>false</c> otherwise.</returns>
        protected virtual bool OpenTile()
        {
            if (Workspace == null)
            {
                return false;
            }

            var success = false;
            var tileContentService = ((IWorkspace)Workspace).Services.Get<ITileContentBuilderService>();
            if (tileContentService != null && MapHost != null)
            {
                // Opening and closing follow the selection state. A selected item shows a tile
                // built for EntityId, and a deselected item hides it. A selected item with no
                // content returns false.
                if (IsSelected)
                {
                    var content = tileContentService.Build(EntityId);
                    if (content != null)
                    {
                        MapHost.DisplayTile(this, content, true);
                        success = true;
                    }
                }
                else
                {
                    MapHost.HideTile(this, false);
                    success = true;
                }
            }

            return success;
        }
    }
}
