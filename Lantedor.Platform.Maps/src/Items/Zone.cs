using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Platform.Common.Core;
using Lantedor.Platform.Interfaces;
using Lantedor.Platform.Interfaces.Maps;
using Lantedor.Platform.Maps.Common;
using Lantedor.Platform.Maps.Helpers;
using Lantedor.Platform.Maps.MapObjects;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Routables.Events;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace Lantedor.Platform.Maps.Items
{
    using IMapObject = Lantedor.Platform.Interfaces.Maps.IMapObject;
    /// <summary>
    /// Represents a zone on the map.
    /// </summary>
    [MapLayer("{7313624E-9B3E-431F-93D1-B83194FA21E0}", 1554, 1400)]
    public class Zone : EntityMapItem
    {
        private IBOZone m_boZone;

        /// <summary>
        /// A given unique ID for this layer.
        /// </summary>
        public override Guid LayerId
        {
            get
            {
                return MapsHelper.GetLayerIdForEntityType(EntityType.Zone);
            }
        }

        /// <summary>
        /// The type of the map item (zone, camera, etc)
        /// </summary>
        public override Guid Type => EntityTypeId.Zone;

        /// <inheritdoc/>
        public override IList<EntityType> SupportedEntityTypes =>
            new List<EntityType>() { EntityType.Zone };

        /// <summary>
        /// Static constructor.
        /// </summary>
        static Zone()
        {
            // Makes WPF look up the style keyed to Zone instead of the base item's style.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(Zone), new FrameworkPropertyMetadata(typeof(Zone)));
        }

        /// <summary>
        /// Default constructor.
        /// </summary>
        public Zone()
        {
            this.InitZone(null);
        }

        /// <summary>
        /// Constructor with an ID of an entity.
        /// </summary>
        /// <param name="entityId">The entity id that will be related to this map item.</param>
        public Zone(Guid entityId)
            : base(entityId)
        {
            this.InitZone(null);
        }

        /// <summary>
        /// Constructor with a map object.
        /// </summary>
        /// <param name="zone">The map object that defines this map item.</param>
        public Zone(MOZone zone)
            : base(zone)
        {
            this.InitZone(zone);
        }

        /// <inheritdoc/>
        public override void Initialize(IWorkspace workspace, IMapInstance mapInstance)
        {
            base.Initialize(workspace, mapInstance);
            if (workspace != null)
            {
                // With no workspace the entity stays unresolved until OnEntityIdChanged runs with
                // a proxy.
                m_boZone = workspace.Proxy.EntityManager.GetEntity<IBOZone>(EntityId);
            }
        }

        /// <inheritdoc/>
        protected override void OnInvalidated(MapObjectValidFlags flags, bool isLocalUpdate)
        {
            base.OnInvalidated(flags, isLocalUpdate);

            MOZone moZone = this.MapObject as MOZone;
            if (moZone != null)
            {
                this.ItemStateColors = moZone.StateColors;
                // A missing link gives Guid.Empty as the entity id.
                this.EntityId = moZone.Link.GetValueOrDefault();

                // Only set the brush of the MOZone if we are in designer mode.
                // We don't want to erase the one that was maybe defined in the Element Catalog.
                if (this.IsInDesignerMode)
                {
                    this.Background = new SolidColorBrush(moZone.Background);
                    // A frozen brush cannot be changed later and can be used from other threads.
                    this.Background.Freeze();
                }

                this.UpdateBackgroundState();
            }
        }

        /// <inheritdoc/>
        public override bool IsUpdateRequired(EventUpdateData updateData)
        {
            bool result = base.IsUpdateRequired(updateData);

            if (updateData.EntityGuid == m_entityId)
            {
                // Model changes to this zone's own entity always require an update, even when the
                // base class would skip it.
                result |= updateData.ValidFlag.HasFlag(ValidFlags.Model);
            }

            return result;
        }

        /// <inheritdoc/>
        public override void Update(EventUpdateData updateData)
        {
            base.Update(updateData);

            // Without a resolved entity, only the base update runs.
            if (m_boZone == null)
            {
                return;
            }

            // Update Icon with dispatcher
            Action callback = () =>
            {
                this.Icon = EntityImage.GetLargeImage(this.Proxy, m_entityId, false);
            };
            // BeginInvoke queues the icon assignment on the element's dispatcher. It runs after
            // this method returns, so it comes after the custom icon and background refresh below.
            this.Dispatcher.BeginInvoke(callback);

            this.RefreshCustomIcon();
            this.UpdateBackgroundState();
        }

        /// <inheritdoc/>
        protected override IMapObject CreateMapObject()
        {
            return new MOZone();
        }

        /// <inheritdoc/>
        protected override void OnEntityIdChanged()
        {
            base.OnEntityIdChanged();
            if (Proxy != null)
            {
                m_boZone = Proxy.EntityManager.GetEntity<IBOZone>(EntityId);
                // Refreshes right after the entity is resolved again. If the lookup found nothing,
                // Update stops after the base update.
                Update(null);
            }
        }

        private void InitZone(MOZone zone)
        {
            if (zone == null)
            {
                this.Background = new SolidColorBrush(Colors.Blue);
                this.ItemStateColors = new List<IStateColor>();
            }
            else
            {
                this.ItemStateColors = zone.StateColors;
                // Outside designer mode the map object's background and state visibility are
                // applied here. In designer mode OnInvalidated applies the background instead.
                if (!IsInDesignerMode)
                {
                    this.Background = new SolidColorBrush(zone.Background);
                    this.Background.Freeze();

                    IsStateVisible = zone.IsStateVisible;
                }
            }

            // Default colours are built only when no state colours were supplied, whether the map
            // object had none or there was no map object.
            if (this.ItemStateColors.Count == 0)
            {
                this.SetItemState();
            }
        }

        private void SetItemState()
        {
            // Create the List<T>
            var zoneArmingStates = Enum.GetValues(typeof(ZoneArmingState)).Cast<ZoneArmingState>().ToList();
            // Remove the values "Unknown" and "Mixed"
            zoneArmingStates.Remove(ZoneArmingState.Unknown);
            zoneArmingStates.Remove(ZoneArmingState.Mixed);

            // Create a list of the zone states
            var zoneStates = Enum.GetValues(typeof(ZoneState)).Cast<ZoneState>().ToList();
            // Remove the value "Unknown"
            zoneStates.Remove(ZoneState.Unknown);

            // Create a list of the ArmingStates
            // Those values will be used as a state by the tile
            List<Tuple<int, object>> states = zoneArmingStates.Select(state => new Tuple<int, object>((int)state, state)).ToList();

            foreach (ZoneState state in zoneStates)
            {
                // Matching is by name, so a zone state named like an arming state shares that
                // arming state's entry and number.
                if (!states.Any(s => s.Item2.ToString().Equals(state.ToString())))
                {
                    // Get the highest state number and increment it
                    var lastState = states.Max(s => s.Item1);
                    // Each zone state whose name matches no arming state gets the next free
                    // number. If the highest arming value is 3, the first such zone state gets 4
                    // and the next gets 5.
                    states.Add(new Tuple<int, object>(lastState + 1, state));
                }
            }

            foreach (var t in states)
            {
                StateColor stateColor = new StateColor();
                // States whose enum value has no ColorAttribute get no StateColor, so they have no
                // default colour.
                ColorAttribute baseColor = (t.Item2 as Enum).GetAttributeOfType<ColorAttribute>();
                if (baseColor != null)
                {
                    stateColor.Color = Color.FromArgb(baseColor.A, baseColor.R, baseColor.G, baseColor.B);
                    stateColor.State = t.Item1;
                    stateColor.Visible = true;
                    ItemStateColors.Add(stateColor);
                }
            }
        }
    }
}
