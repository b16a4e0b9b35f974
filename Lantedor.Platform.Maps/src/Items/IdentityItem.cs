namespace Lantedor.Platform.Maps.Items
{
    using EntityHelper = Lantedor.Platform.Common.Core.EntityHelper;
    using Lantedor.Epsilon.Common.Interfaces.Workspace;
    using Lantedor.Platform.Interfaces;
    using Lantedor.Platform.Interfaces.Maps;
    using Lantedor.Platform.Maps.Controls;
    using Lantedor.Platform.Maps.Controls.Menu;
    using Lantedor.Platform.Maps.Helpers;
    using Lantedor.Platform.Maps.MapObjects;
    using Lantedor.Platform.Resources.Provider;
    using Lantedor.Platform.Windows.Data.StateColors;
    using Lantedor.Sentinel.Common.Config.Enumerations;
    using Lantedor.Synergis.Common.Enumerations;
    using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
    using Lantedor.Synergis.Routables.Events;
    using Lantedor.Synergis.Windows.Data;
    using Lantedor.Threading.Tasks;
    using Lantedor.Utils;
    using Lantedor.Windows.Controls;
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;
    using Control = System.Windows.Controls.Control;

    /// <summary>
    /// A base class for map object representing (identifying) a security entity.
    /// </summary>
    public abstract class IdentityItem : MapItem, IIdentityItem
    {
        /// <summary>
        /// Identifies the <see cref="EntityId"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty EntityIdProperty =
            DependencyProperty.Register(nameof(EntityId), typeof(Guid), typeof(IdentityItem), new PropertyMetadata(Guid.Empty, OnPropertyEntityIdChanged));

        /// <summary>
        /// Identifies the <see cref="EntityName"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty EntityNameProperty =
            DependencyProperty.Register(nameof(EntityName), typeof(string), typeof(IdentityItem), new PropertyMetadata(string.Empty, OnPropertyEntityNameChanged));

        /// <summary>
        /// Identifies the <see cref="IsInMaintenance"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsInMaintenanceProperty =
            DependencyProperty.Register(nameof(IsInMaintenance), typeof(bool), typeof(IdentityItem), new PropertyMetadata(false));

        /// <summary>
        /// Identifies the <see cref="ItemStateColors"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ItemStateColorsProperty =
            DependencyProperty.Register(nameof(ItemStateColors), typeof(IList<IStateColor>), typeof(IdentityItem), new PropertyMetadata(null));

        /// <summary>
        /// Identifies the <see cref="IsStateVisible"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsStateVisibleProperty =
            DependencyProperty.Register(nameof(IsStateVisible), typeof(bool), typeof(IdentityItem), new PropertyMetadata(true));

        /// <summary>
        /// Entity id
        /// </summary>
        protected Guid m_entityId;

        /// <summary>
        /// Initializes a new instance of the <see cref="IdentityItem"/> class.
        /// </summary>
        protected IdentityItem()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="IdentityItem"/> class.
        /// </summary>
        /// <param name="entityId">
        /// The entity id.
        /// </param>
        protected IdentityItem(Guid entityId)
        {
            // Goes through the dependency property so OnPropertyEntityIdChanged updates m_entityId
            // and calls Update. Guid.Empty equals the default, so no callback fires for it.
            EntityId = entityId;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="IdentityItem"/> class from <paramref name="mapObject"/>.
        /// </summary>
        /// <param name="mapObject">
        /// The map object.
        /// </param>
        protected IdentityItem(MapObject mapObject)
            : base(mapObject)
        {
            // Without a map object the item falls back to no state colours, a blue background and
            // a visible state.
            if (mapObject != null)
            {
                ItemStateColors = mapObject.StateColors;
                Background = new SolidColorBrush(mapObject.Background);
                IsStateVisible = mapObject.IsStateVisible;
            }
            else
            {
                ItemStateColors = new List<IStateColor>();
                Background = new SolidColorBrush(Colors.Blue);
                IsStateVisible = true;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="IdentityItem"/> class from <paramref name="entity"/>.
        /// </summary>
        /// <param name="entity">
        /// The entity.
        /// </param>
        protected IdentityItem(MOEntity entity)
            : base(entity)
        {
            // A null Link gives Guid.Empty.
            EntityId = entity.Link.GetValueOrDefault();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="IdentityItem"/> class from <paramref name="entity"/>, with configurable support for readiness signaling.
        /// </summary>
        /// <param name="entity">
        /// The entity.
        /// </param>
        /// <param name="signalReadyOnLoad">
        /// Signals item as ready
        /// </param>
        protected IdentityItem(MOEntity entity, bool signalReadyOnLoad = true)
            : base(entity, signalReadyOnLoad)
        {
            EntityId = entity.Link.GetValueOrDefault();
        }

        /// <summary>
        /// Gets the entity types supported by this item.
        /// </summary>
        public abstract IList<EntityType> SupportedEntityTypes { get; }

        /// <summary>
        /// Gets or sets the entity id.
        /// </summary>
        public Guid EntityId
        {
            get
            {
                // Returns the field, which OnPropertyEntityIdChanged keeps in step with the
                // dependency property, so reads do not go through GetValue.
                return m_entityId;
            }

            set
            {
                SetValue(EntityIdProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the entity name.
        /// </summary>
        public string EntityName
        {
            get
            {
                return (string)GetValue(EntityNameProperty);
            }

            protected set
            {
                SetValue(EntityNameProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets whether the entity is in maintenance mode
        /// </summary>
        public bool IsInMaintenance
        {
            get
            {
                return (bool)GetValue(IsInMaintenanceProperty);
            }

            set
            {
                SetValue(IsInMaintenanceProperty, value);
            }
        }

        /// <inheritdoc/>
        public virtual IList<Guid> LinkedEntities => new List<Guid>();

        /// <summary>
        /// Gets a value indicating whether this item supports the hide events menu item.
        /// </summary>
        protected virtual bool SupportHideEvents => GetEntityType() switch
        {
            EntityType.HeavyWeightCamera or EntityType.Camera => false,
            _ => true,
        };

        /// <summary>
        /// Gets or sets the item state color
        /// </summary>
        public IList<IStateColor> ItemStateColors
        {
            get
            {
                return (IList<IStateColor>)GetValue(ItemStateColorsProperty);
            }

            set
            {
                SetValue(ItemStateColorsProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets whether this item is visible
        /// </summary>
        public bool IsStateVisible
        {
            get
            {
                return (bool)GetValue(IsStateVisibleProperty);
            }

            set
            {
                SetValue(IsStateVisibleProperty, value);
            }
        }

        /// <inheritdoc/>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Detaches the handler attached to the same template part in OnApplyTemplate.
                if (GetTemplateChild("PART_Grid") is FrameworkElement grid)
                {
                    grid.ToolTipOpening -= OnContentTooltipOpening;
                }
            }

            base.Dispose(disposing);
        }

        private static void OnPropertyEntityIdChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is IdentityItem entityItem)
            {
                // The field is set before OnEntityIdChanged so that Update looks up the new id.
                entityItem.m_entityId = (Guid)e.NewValue;
                entityItem.OnEntityIdChanged();
            }
        }

        private static void OnPropertyEntityNameChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is IdentityItem entityItem)
            {
                entityItem.OnEntityNameChanged();
            }
        }

        /// <inheritdoc/>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            if (GetTemplateChild("PART_Grid") is FrameworkElement grid)
            {
                grid.ToolTipOpening += OnContentTooltipOpening;
            }
        }

        /// <summary>
        /// Invoke when tool tip is opening
        /// </summary>
        protected virtual void OnContentTooltipOpening(object sender, ToolTipEventArgs e)
        {
            // Runs without awaiting, so the tooltip text arrives after the tooltip has started
            // opening.
            TaskEx.FireAndForget(UpdateToolTipText());
        }

        /// <summary>
        /// Invoked when the entity id changed.
        /// </summary>
        protected virtual void OnEntityIdChanged()
        {
            m_entityId = EntityId;
            // Refresh for the new entity. With no proxy or while logged off, this does nothing.
            Update(null);
        }

        /// <inheritdoc/>
        protected override void OnInvalidated(MapObjectValidFlags flags, bool isLocalUpdate)
        {
            base.OnInvalidated(flags, isLocalUpdate);

            string newEntityName = string.Empty;
            bool isItemInMaintenance = false;

            // When the map object is an entity, its link decides the id. A null link gives
            // Guid.Empty.
            var currentMapObject = MapObject as MOEntity;
            if (currentMapObject != null)
            {
                EntityId = currentMapObject.Link.GetValueOrDefault();
                m_entityId = EntityId;
            }

            // An entity that cannot be found resets the name to empty and maintenance to false.
            if (Proxy?.EntityManager.GetEntity<IBOEntity>(m_entityId) is IBOEntity entity)
            {
                newEntityName = entity.Name;
                isItemInMaintenance = entity.Maintenance.IsEnabled;
            }

            //Update values if changed
            EntityName = newEntityName;
            // Setting a dependency property to its current value raises no change callback, so
            // OnEntityNameChanged only runs on an actual change.
            IsInMaintenance = isItemInMaintenance;
        }

        /// <summary>
        /// This method is being called when the entity name changed.
        /// </summary>
        private void OnEntityNameChanged()
        {
            //Default tooltip to entity name
            if (string.IsNullOrEmpty(ToolTipText))
            {
                ToolTipText = EntityName;
            }
        }

        /// <inheritdoc/>
        protected override void OnMouseRightButtonDown(MouseButtonEventArgs e)
        {
            if (MapHost != null && MapInstance != null)
            {
                // The click position is taken relative to the map and converted to a geographic
                // coordinate for the menu actions.
                Point mousePosition = e.GetPosition(MapInstance as IInputElement);
                Lantedor.Geometry.Coordinate mousePositionGeo = MapInstance.PixelToCoordinate(mousePosition);

                IList<Control> itemActions = MapsHelper.BuildMenuItems(Workspace, MapInstance, this, EntityId, mousePositionGeo);

                if (itemActions.Count > 0)
                {
                    ContextMenu contextMenu = new ContextMenu();
                    foreach (var item in itemActions)
                    {
                        contextMenu.Items.Add(item);
                    }

                    // Removing separators can leave the menu empty. The menu is opened, and the
                    // event marked handled, only when items remain.
                    ContextMenuHelper.HideUselessSeparators(contextMenu);
                    ContextMenu = contextMenu;

                    if (contextMenu.Items.Count > 0)
                    {
                        contextMenu.IsOpen = true;
                        e.Handled = true;
                    }
                }
            }
        }

        /// <inheritdoc/>
        public override void Initialize(IWorkspace workspace, IMapInstance mapInstance)
        {
            base.Initialize(workspace, mapInstance);

            Update(null);
        }

        /// <inheritdoc/>
        public override bool IsUpdateRequired(EventUpdateData updateData)
        {
            var isUpdateRequired = base.IsUpdateRequired(updateData);

            // Group, name or routable identity changes on this item's own entity add to the base
            // decision.
            if (updateData.EntityGuid == m_entityId)
            {
                isUpdateRequired |= updateData.ValidFlag.HasFlag(ValidFlags.Group) ||
                    updateData.ValidFlag.HasFlag(ValidFlags.Name) ||
                    updateData.ValidFlag.HasFlag(ValidFlags.RoutableIdentity);
            }

            return isUpdateRequired;
        }

        /// <inheritdoc/>
        public override void Update(EventUpdateData updateData)
        {
            // Nothing is refreshed until logged on, and the previous name and maintenance values
            // remain.
            if (Proxy == null || !Proxy.Login.IsLoggedOn)
            {
                return;
            }

            string newEntityName = string.Empty;
            bool isItemInMaintenance = false;

            if (Proxy.EntityManager.GetEntity<IBOEntity>(m_entityId) is IBOEntity entity)
            {
                newEntityName = entity.Name;
                isItemInMaintenance = entity.Maintenance.IsEnabled;
            }

            //Update values if changed
            IsInMaintenance = isItemInMaintenance;
            EntityName = newEntityName;
        }

        /// <inheritdoc/>
        protected internal override IList<Control> AppendContextMenuItems()
        {
            // The base can return null, which would make Add fail.
            IList<Control> actions = base.AppendContextMenuItems() ?? new List<Control>();
            // The hide-events entry needs a set entity, a supporting entity type, a host, and a
            // host not in locate-me mode.
            if (EntityId != Guid.Empty && SupportHideEvents && MapHost != null && !MapHost.IsLocateMeMode)
            {
                actions.Add(new HideEventsMenuItem(MapHost, this, EntityId));
            }

            return actions;
        }

        /// <summary>
        /// Retrieves the entity type of the current Map item.
        /// </summary>
        public EntityType GetEntityType()
        {
            if (Proxy != null && m_entityId != Guid.Empty)
            {
                IBOEntity entity = Proxy.EntityManager.GetEntity<IBOEntity>(m_entityId);
                if (entity != null)
                {
                    return entity.Type;
                }
            }

            // Unknown when there is no proxy, the id is empty, or the entity is not found.
            return EntityType.Unknown;
        }

        /// <summary>
        /// Update the entitytooltip text
        /// </summary>
        protected virtual async Task UpdateToolTipText()
        {
            if (Proxy == null || !Proxy.Login.IsLoggedOn)
            {
                return;
            }

            string toolTip = string.Empty;
            // The name is read here on the UI thread, because dependency properties cannot be read
            // from the worker thread below.
            var entityName = EntityName;

            // The entity lookup and tooltip text are built on the thread pool.
            await Task.Run(() =>
            {
                var instance = Proxy.EntityManager.GetEntity<IBOEntity>(m_entityId);

                toolTip = EntityHelper.GetEntityMaintenanceTooltip(instance, entityName, Workspace);
            });

            // After the await, execution continues on the captured UI context, so the dependency
            // property can be set.
            ToolTipText = toolTip;
        }

        /// <inheritdoc/>
        public override void ApplyVisibility()
        {
            // Visibility is derived from the entity's state against the item's state colours.
            IsStateVisible = ColorHelper.GetVisibility(Proxy, m_entityId, ItemStateColors);

            // Designer mode always keeps the item visible. Otherwise a hidden state also collapses
            // the item, hides its tile and closes its notifications.
            if (!IsStateVisible && !IsInDesignerMode)
            {
                Visibility = Visibility.Collapsed;
                HideTile(true);
                HideAllNotification();
            }
            else
            {
                base.ApplyVisibility();
            }
        }
    }
}
