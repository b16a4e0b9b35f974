namespace Lantedor.Platform.Maps.Helpers
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Media;
    using Lantedor.Platform.Maps.MapObjects;
    using Lantedor.Synergis.Common.Enumerations;
    using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
    using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

    /// <summary>
    /// ItemColorHelper definition.
    /// </summary>
    internal static class ItemColorHelper
    {
        /// <summary>
        /// Gets the color associated to the given <see cref="IBOAccessPoint"/> entity.
        /// </summary>
        /// <param name="proxy">A datastore proxy.</param>
        /// <param name="entityId">An access point ID.</param>
        /// <param name="stateColors">Be list of associated <see cref="TransientEntityState"/> to find relevant color.</param>
        /// <param name="backgroundColor">The access point color.</param>
        /// <returns>The associated color.</returns>
        public static Brush GetAccessPointStateColor(IDatastoreProxy proxy, Guid entityId, List<MapItemStateColor> stateColors, Color backgroundColor)
        {
            var ap = proxy.EntityManager.GetEntity<IBOAccessPoint>(entityId);
            if (ap != null && stateColors != null)
            {
                // Matches on the raw DeviceState integer. The list's State values must use that
                // enum's numbering.
                var matchState = stateColors.FirstOrDefault(s => s.State == (int)ap.DeviceState);
                if (matchState != null)
                {
                    return new SolidColorBrush(matchState.Color);
                }
            }

            // Returns the map background color by default.
            return new SolidColorBrush(backgroundColor);
        }

        /// <summary>
        /// Gets the visibility associated to the given <see cref="IBOAccessPoint"/> entity.
        /// </summary>
        /// <param name="proxy">A datastore proxy.</param>
        /// <param name="entityId">An access point ID.</param>
        /// <param name="stateColors">Be list of associated <see cref="TransientEntityState"/> to find relevant visibility.</param>
        /// <returns>The associated visibility.</returns>
        public static bool GetAccessPointStateVisibility(IDatastoreProxy proxy, Guid entityId, List<MapItemStateColor> stateColors)
        {
            // The null-conditional here lets a null proxy fall through to visible.
            var ap = proxy?.EntityManager.GetEntity<IBOAccessPoint>(entityId);

            if (ap != null && stateColors != null)
            {
                var matchState = stateColors.FirstOrDefault(s => s.State == (int)ap.DeviceState);
                if (matchState != null)
                {
                    return matchState.Visible;
                }
            }

            // Returns the map visibility by default.
            return true;
        }

        /// <summary>
        /// Gets the color associated to the given <see cref="IBODevice"/> entity.
        /// </summary>
        /// <param name="proxy">A datastore proxy.</param>
        /// <param name="entityId">An input ID.</param>
        /// <param name="stateColors">Be list of associated <see cref="TransientEntityState"/> to find relevant color.</param>
        /// <param name="backgroundColor">The input color.</param>
        /// <returns>The associated color.</returns>
        public static Brush GetInputStateColor(IDatastoreProxy proxy, Guid entityId, List<MapItemStateColor> stateColors, Color backgroundColor)
        {
            var input = proxy.EntityManager.GetEntity<IBODevice>(entityId);
            // Devices that are not inputs get the background color even when a list is supplied.
            if (input != null && stateColors != null && input.IsInput)
            {
                // A stopped input shows the Unavailable entry's color whatever its InputState is.
                // With no Unavailable entry it gets the background color.
                var matchState = (!input.Running)
                    ? stateColors.FirstOrDefault(s => s.State == (int)TransientEntityState.Unavailable)
                    : stateColors.FirstOrDefault(s => s.State == (int)input.InputState);

                if (matchState != null)
                {
                    return new SolidColorBrush(matchState.Color);
                }
            }

            // Returns the map background color by default.
            return new SolidColorBrush(backgroundColor);
        }

        /// <summary>
        /// Gets the visibility associated to the given <see cref="IBODevice"/> entity.
        /// </summary>
        /// <param name="proxy">A datastore proxy.</param>
        /// <param name="entityId">An input ID.</param>
        /// <param name="stateColors">Be list of associated <see cref="TransientEntityState"/> to find relevant visibility.</param>
        /// <returns>The associated visibility.</returns>
        public static bool GetInputStateVisibility(IDatastoreProxy proxy, Guid entityId, List<MapItemStateColor> stateColors)
        {
            var device = proxy.EntityManager.GetEntity<IBODevice>(entityId);
            if (device != null && stateColors != null && device.IsInput)
            {
                // Unlike the color lookup, Running is not checked, so a stopped input's visibility
                // follows its InputState.
                var matchState = stateColors.FirstOrDefault(s => s.State == (int)device.InputState);
                if (matchState != null)
                {
                    return matchState.Visible;
                }
            }

            // Returns the map visibility by default.
            return true;
        }

        /// <summary>
        /// Gets the color associated to the given entity.
        /// </summary>
        /// <param name="proxy">A datastore proxy.</param>
        /// <param name="entityId">An entity ID.</param>
        /// <param name="stateColors">Be list of associated <see cref="TransientEntityState"/> to find relevant color.</param>
        /// <param name="backgroundColor">The input color.</param>
        /// <returns>The associated color.</returns>
        public static Brush GetShapeColor(IDatastoreProxy proxy, Guid entityId, List<MapItemStateColor> stateColors, Color backgroundColor)
        {
            // Dispatches on the entity's type. Types other than the four handled get the
            // background color. A null proxy is tolerated here, but the per-type helpers
            // dereference it without a check.
            var entity = proxy?.EntityManager.GetEntity<IBOEntity>(entityId);
            if (entity != null)
            {
                switch (entity.Type)
                {
                    case EntityType.AccessPoint:
                        return GetAccessPointStateColor(proxy, entityId, stateColors, backgroundColor);
                    case EntityType.IntrusionArea:
                        return IntrusionAreaMapStatesHelper.GetIntrusionAreaStateColor(proxy, entityId, stateColors, backgroundColor);
                    case EntityType.Zone:
                        return GetZoneStateColor(proxy, entityId, stateColors, backgroundColor);
                    case EntityType.Input:
                        return GetInputStateColor(proxy, entityId, stateColors, backgroundColor);
                }
            }

            // Returns the map background color by default.
            return new SolidColorBrush(backgroundColor);
        }

        /// <summary>
        /// Gets the visibility associated to the given entity.
        /// </summary>
        /// <param name="proxy">A datastore proxy.</param>
        /// <param name="entityId">An entity ID.</param>
        /// <param name="stateColors">Be list of associated <see cref="TransientEntityState"/> to find relevant visibility.</param>
        /// <returns>The associated visibility.</returns>
        public static bool GetVisibility(IDatastoreProxy proxy, Guid entityId, List<MapItemStateColor> stateColors)
        {
            // Access points are always visible, whatever the list says. Unhandled types and
            // missing entities are also visible.
            var entity = proxy?.EntityManager.GetEntity<IBOEntity>(entityId);
            if (entity != null)
            {
                switch (entity.Type)
                {
                    case EntityType.AccessPoint:
                        return true;
                    case EntityType.IntrusionArea:
                        return IntrusionAreaMapStatesHelper.GetIntrusionAreaStateVisibility(proxy, entityId, stateColors);
                    case EntityType.Zone:
                        return GetZoneStateVisibility(proxy, entityId, stateColors);
                    case EntityType.Input:
                        return GetInputStateVisibility(proxy, entityId, stateColors);
                }
            }

            // Returns the map Visibility by default.
            return true;
        }

        /// <summary>
        /// Gets the color associated to the given <see cref="IBOZone"/> entity.
        /// </summary>
        /// <param name="proxy">A datastore proxy.</param>
        /// <param name="entityId">A Zone ID.</param>
        /// <param name="stateColors">Be list of associated <see cref="TransientEntityState"/> to find relevant color.</param>
        /// <param name="backgroundColor">The Zone color.</param>
        /// <returns>The associated color.</returns>
        public static Brush GetZoneStateColor(IDatastoreProxy proxy, Guid entityId, List<MapItemStateColor> stateColors, Color backgroundColor)
        {
            // The as-cast makes a non-zone entity fall through to the background color rather than
            // throw.
            var ibz = proxy.EntityManager.GetEntity<IBOEntity>(entityId) as IBOZone;
            if (ibz != null && stateColors != null)
            {
                // A stopped zone shows the background color before its arming or zone state is
                // considered.
                if (ibz.RunningState == RunningState.Stopped)
                {
                    return new SolidColorBrush(backgroundColor);
                }

                // Enum.GetValues returns members ordered by value. The combined index list
                // therefore depends on the declared numbering of both enums.
                List<ZoneArmingState> zoneArmingStates = EnumerableExtras.Cast<ZoneArmingState>(Enum.GetValues(typeof(ZoneArmingState))).ToList();
                List<ZoneState> zoneStates = EnumerableExtras.Cast<ZoneState>(Enum.GetValues(typeof(ZoneState))).ToList();

                // Concat the different state list as Tuple(index, state).
                List<Tuple<int, object>> states =
                    zoneArmingStates.Select(state => new Tuple<int, object>((int)state, state)).ToList();

                // ZoneState members whose name already exists among the arming states reuse that
                // arming index. The others are appended after the current maximum. For example, if
                // the largest arming value is 2, the first new zone state gets 3 and the next gets
                // 4. Reordering or adding enum members shifts these indexes, and with them the
                // meaning of saved State values.
                foreach (var state in zoneStates)
                {
                    if (states.All(s => !s.Item2.ToString().Equals(state.ToString())))
                    {
                        // Max throws if ZoneArmingState has no members, since the list would then
                        // be empty.
                        int idx = states.Max(s => s.Item1);
                        states.Add(new Tuple<int, object>(idx + 1, state));
                    }
                }

                var zoneState = ibz.ZoneState;
                var zoneArmingState = ibz.ArmingState;
                Tuple<int, object> stateTuple = null;
                switch (zoneArmingState)
                {
                    case ZoneArmingState.Disarmed:
                        // Disarmed shows the background color.
                        return new SolidColorBrush(backgroundColor);
                    // When all zones are secured, only an alarm overrides the arming color.
                    case ZoneArmingState.AllSecured:
                        if (zoneState != ZoneState.Alarm)
                        {
                            stateTuple = states.FirstOrDefault(s => s.Item2.ToString().Equals(zoneArmingState.ToString()));
                        }
                        else
                        {
                            // Should show the alarm state.
                            stateTuple = states.FirstOrDefault(s => s.Item2.ToString().Equals(zoneState.ToString()));
                        }

                        break;
                    // A Normal zone under Normal arming shows the background color. Any other zone
                    // state is looked up by name.
                    case ZoneArmingState.Normal:
                        if (zoneState == ZoneState.Normal)
                        {
                            return new SolidColorBrush(backgroundColor);
                        }

                        stateTuple = states.FirstOrDefault(s => s.Item2.ToString().Equals(zoneState.ToString()));
                        break;
                }

                // Arming states not handled by the switch leave stateTuple null and get the
                // background color.
                if (stateTuple == null)
                {
                    return new SolidColorBrush(backgroundColor);
                }

                // State values in the list are the combined indexes built above, not raw enum
                // values.
                var matchState = stateColors.FirstOrDefault(s => s.State == stateTuple.Item1);
                if (matchState != null)
                {
                    return new SolidColorBrush(matchState.Color);
                }
            }

            // Returns the map background color by default.
            return new SolidColorBrush(backgroundColor);
        }

        /// <summary>
        /// Gets the visibility associated to the given <see cref="IBOZone"/> entity.
        /// </summary>
        /// <param name="proxy">A datastore proxy.</param>
        /// <param name="entityId">A Zone ID.</param>
        /// <param name="stateColors">Be list of associated <see cref="TransientEntityState"/> to find relevant visibility.</param>
        /// <returns>The associated visibility.</returns>
        public static bool GetZoneStateVisibility(IDatastoreProxy proxy, Guid entityId, List<MapItemStateColor> stateColors)
        {
            var ibz = proxy.EntityManager.GetEntity<IBOEntity>(entityId) as IBOZone;
            if (ibz != null && stateColors != null)
            {
                // Same combined index scheme as GetZoneStateColor. Both must stay in step for a
                // saved State to mean the same thing in color and visibility.
                List<ZoneArmingState> zoneArmingStates = EnumerableExtras.Cast<ZoneArmingState>(Enum.GetValues(typeof(ZoneArmingState))).ToList();
                List<ZoneState> zoneStates = EnumerableExtras.Cast<ZoneState>(Enum.GetValues(typeof(ZoneState))).ToList();

                // Concat the different state list as Tuple(index, state).
                List<Tuple<int, object>> states =
                    zoneArmingStates.Select(state => new Tuple<int, object>((int)state, state)).ToList();

                foreach (var state in zoneStates)
                {
                    if (states.All(s => !s.Item2.ToString().Equals(state.ToString())))
                    {
                        int idx = states.Max(s => s.Item1);
                        states.Add(new Tuple<int, object>(idx + 1, state));
                    }
                }

                var zoneState = ibz.ZoneState;
                var zoneArmingState = ibz.ArmingState;
                Tuple<int, object> stateTuple = null;
                switch (zoneArmingState)
                {
                    // Unlike the color path, Disarmed is looked up, so a disarmed zone can be
                    // hidden.
                    case ZoneArmingState.Disarmed:
                        stateTuple = states.FirstOrDefault(s => s.Item2.ToString().Equals(zoneArmingState.ToString()));
                        break;
                    case ZoneArmingState.AllSecured:
                        if (zoneState != ZoneState.Alarm)
                        {
                            stateTuple = states.FirstOrDefault(s => s.Item2.ToString().Equals(zoneArmingState.ToString()));
                        }
                        else
                        {
                            stateTuple = states.FirstOrDefault(s => s.Item2.ToString().Equals(zoneState.ToString()));
                        }

                        break;
                    // Also unlike the color path, a Normal zone state is looked up here instead of
                    // being skipped.
                    case ZoneArmingState.Normal:
                        stateTuple = states.FirstOrDefault(s => s.Item2.ToString().Equals(zoneState.ToString()));
                        break;
                }

                // No color found, return that the state should be visible.
                if (stateTuple == null)
                {
                    return true;
                }

                var matchState = stateColors.FirstOrDefault(s => s.State == stateTuple.Item1);
                if (matchState != null)
                {
                    return matchState.Visible;
                }
            }

            // Returns the map visibility by default.
            return true;
        }
    }
}
