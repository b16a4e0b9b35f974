namespace Lantedor.Platform.Windows.Data.StateColors
{
    #region Using directives

    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows.Media;
    using Lantedor.Platform.Interfaces;
    using Lantedor.Synergis.Common.Enumerations;
    using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
    using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
    using DeviceState = Lantedor.Synergis.Common.Config.Enumerations.DeviceState;
    using ZoneState = Lantedor.Synergis.Common.Enumerations.ZoneState;

    #endregion

    /// <summary>
    /// Provides utility methods for determining whether an entity state has a color.
    /// </summary>
    public static class ColorHelper
    {
        /// <summary>
        /// Gets a collection of <see cref="InputState"/> that are not relevant to the state color
        /// configuration.
        /// </summary>
        public static ReadOnlyCollection<Enum> UnsupportedInputStates
        {
            // Each read builds a new list, so callers can add to or filter their own copy without
            // touching other readers.
            get
            {
                // Entries are boxed as Enum so the state lists of all entity kinds can share one
                // element type.
                return new ReadOnlyCollection<Enum>(
                    new List<Enum>
                    {
                        InputState.None,
                        InputState.Overridden,
                    });
            }
        }

        /// <summary>
        /// Gets a collection of <see cref="OutputState"/> that are not relevant to the state color
        /// configuration.
        /// </summary>
        public static ReadOnlyCollection<Enum> UnsupportedOutputStates
        {
            get
            {
                return new ReadOnlyCollection<Enum>(
                    new List<Enum>
                    {
                        OutputState.None,
                    });
            }
        }

        /// <summary>
        /// Gets a collection of <see cref="ZoneState"/> that are not relevant to the state color
        /// configuration.
        /// </summary>
        public static ReadOnlyCollection<Enum> UnsupportedZoneStates
        {
            get
            {
                return new ReadOnlyCollection<Enum>(
                    new List<Enum>
                    {
                        Synergis.Common.Enumerations.ZoneState.None
                    });
            }
        }

        /// <summary>
        /// Gets a collection of <see cref="ZoneArmingState"/> that are not relevant to the state color
        /// configuration.
        /// </summary>
        public static ReadOnlyCollection<Enum> UnsupportedZoneArmingStates
        {
            get
            {
                return new ReadOnlyCollection<Enum>(
                    new List<Enum>
                    {
                        ZoneArmingState.NotSupported,
                        ZoneArmingState.Unknown
                    });
            }
        }

        /// <summary>
        /// Gets a collection of <see cref="IntrusionAreaState"/> that are not relevant to the state color
        /// configuration.
        /// </summary>
        public static ReadOnlyCollection<Enum> UnsupportedIntrusionAreaStates
        {
            get
            {
                return new ReadOnlyCollection<Enum>(
                    new List<Enum>
                    {
                        IntrusionAreaState.Unknown
                    });
            }
        }

        /// <summary>
        /// Gets a collection of <see cref="DeviceState"/> that are not relevant to the access point state
        /// color configuration.
        /// </summary>
        public static ReadOnlyCollection<Enum> UnsupportedAccessPointStates
        {
            get
            {
                // Here "access point" means the DeviceState enumeration, which
                // GetAccessPointStateColor compares against.
                return new ReadOnlyCollection<Enum>(
                    new List<Enum>
                    {
                        DeviceState.None,
                    });
            }
        }

        /// <summary>
        /// Finds the corresponding color of the state color collection of an <see cref="IBOAccessPoint"/>.
        /// </summary>
        /// <param name="proxy"><see cref="IDatastoreProxy"/>.</param>
        /// <param name="entityId">The <see cref="IBOAccessPoint"/> entity id.</param>
        /// <param name="stateColors"><see cref="IList{IStateColor}"/> of custom
        /// <see cref="IStateColor"/> for the color of the border of this figure.</param>
        /// <param name="backgroundColor">The background color.</param>
        /// <returns>State color figure border.</returns>
        public static Brush GetAccessPointStateColor(IDatastoreProxy proxy, Guid entityId, IList<IStateColor> stateColors, Color backgroundColor)
        {
            // The proxy is used without a null check here, unlike GetAccessPointStateVisibility.
            // GetShapeColor only calls this after its own null-conditional lookup has succeeded.
            IBOAccessPoint ap = proxy.EntityManager.GetEntity<IBOAccessPoint>(entityId);

            if (ap != null && stateColors != null)
            {
                // State colors are matched by the enum's integer value. If several entries carry
                // the same State, the first one in the list wins.
                var stateColor = stateColors.FirstOrDefault(s => s.State == (int)ap.DeviceState);

                if (stateColor != null)
                {
                    return new SolidColorBrush(stateColor.Color);
                }
            }

            // An unknown entity, a null list or an unconfigured state all fall back to the
            // caller's background colour rather than returning null.
            return new SolidColorBrush(backgroundColor);
        }

        /// <summary>
        /// Finds the corresponding visibility value from the state color collection of an <see cref="IBOAccessPoint"/>.
        /// </summary>
        /// <param name="proxy"><see cref="IDatastoreProxy"/>.</param>
        /// <param name="entityId">The <see cref="IBOAccessPoint"/> entity id.</param>
        /// <param name="stateColors"><see cref="IList{IStateColor}"/> of custom
        /// <see cref="IStateColor"/> for the color of the border of this figure.</param>
        /// <returns>State color visibility value.</returns>
        public static bool GetAccessPointStateVisibility(
            IDatastoreProxy proxy,
            Guid entityId,
            IList<IStateColor> stateColors)
        {
            IBOAccessPoint ap = proxy?.EntityManager.GetEntity<IBOAccessPoint>(entityId);

            if (ap != null && stateColors != null)
            {
                var stateColor = stateColors.FirstOrDefault(s => s.State == (int)ap.DeviceState);

                if (stateColor != null)
                {
                    return stateColor.Visible;
                }
            }

            // With no matching configuration the item stays visible, so a missing entry never
            // hides a map item.
            return true;
        }

        /// <summary>
        /// Finds the corresponding color of the state color collection of an <see cref="IBODevice"/>.
        /// </summary>
        /// <param name="proxy"><see cref="IDatastoreProxy"/>.</param>
        /// <param name="entityId">The <see cref="IBODevice"/> entity id.</param>
        /// <param name="stateColors"><see cref="IList{IStateColor}"/> of custom
        /// <see cref="IStateColor"/> for the color of the border of this figure.</param>
        /// <param name="backgroundColor">The background color.</param>
        /// <returns>State color figure border.</returns>
        public static Brush GetDeviceStateColor(IDatastoreProxy proxy, Guid entityId, IList<IStateColor> stateColors, Color backgroundColor)
        {
            IBODevice device = proxy.EntityManager.GetEntity<IBODevice>(entityId);

            if (device != null && stateColors != null)
            {
                IStateColor stateColor = null;

                // IsInput is tested first. A device that reports both flags is treated as an input
                // only.
                if (device.IsInput)
                {
                    // A device that is not running takes the colour configured for
                    // InputState.Offline, whatever its reported input state.
                    stateColor = device.Running
                        ? stateColors.FirstOrDefault(s => s.State == (int)device.InputState)
                        : stateColors.FirstOrDefault(s => s.State == (int)InputState.Offline);
                }
                else if (device.IsOutput)
                {
                    // A non-running output is looked up under OutputState.None, a value that
                    // UnsupportedOutputStates lists as having no colour of its own.
                    stateColor = device.Running
                        ? stateColors.FirstOrDefault(s => s.State == (int)device.OutputState)
                        : stateColors.FirstOrDefault(s => s.State == (int)OutputState.None);
                }

                // A device that is neither input nor output leaves stateColor null and gets the
                // background colour.
                if (stateColor != null)
                {
                    return new SolidColorBrush(stateColor.Color);
                }
            }

            return new SolidColorBrush(backgroundColor);
        }

        /// <summary>
        /// Finds the corresponding visibility value from the state color collection of an
        /// <see cref="IBODevice"/>.
        /// </summary>
        /// <param name="proxy"><see cref="IDatastoreProxy"/>.</param>
        /// <param name="entityId">The <see cref="IBODevice"/> entity id.</param>
        /// <param name="stateColors"><see cref="IList{IStateColor}"/> of custom
        /// <see cref="IStateColor"/> for the color of the border of this figure.</param>
        /// <returns>State color visibility value.</returns>
        public static bool GetDeviceStateVisibility(IDatastoreProxy proxy, Guid entityId, IList<IStateColor> stateColors)
        {
            IBODevice device = proxy.EntityManager.GetEntity<IBODevice>(entityId);

            if (device != null && stateColors != null)
            {
                IStateColor stateColor = null;

                // Unlike the colour lookup, visibility ignores Running and always uses the
                // reported input or output state.
                if (device.IsInput)
                {
                    stateColor = stateColors.FirstOrDefault(s => s.State == (int)device.InputState);
                }
                else if (device.IsOutput)
                {
                    stateColor = stateColors.FirstOrDefault(s => s.State == (int)device.OutputState);
                }

                if (stateColor != null)
                {
                    return stateColor.Visible;
                }
            }

            return true;
        }

        /// <summary>
        /// Return the color of the map item based on the state color configuration.
        /// </summary>
        /// <param name="proxy"><see cref="IDatastoreProxy"/>.</param>
        /// <param name="entityId">The <see cref="IBOEntity"/> entity id.</param>
        /// <param name="stateColors"><see cref="IList{IStateColor}"/> of custom
        /// <see cref="IStateColor"/> for the color of the border of this figure.</param>
        /// <param name="backgroundColor">The background color.</param>
        /// <returns>State color figure border.</returns>
        public static Brush GetShapeColor(IDatastoreProxy proxy, Guid entityId, IList<IStateColor> stateColors, Color backgroundColor)
        {
            var entity = proxy?.EntityManager.GetEntity<IBOEntity>(entityId);

            if (entity != null)
            {
                // Entity types without a case fall through to the background brush below.
                switch (entity.Type)
                {
                    case EntityType.AccessPoint:
                        return GetAccessPointStateColor(proxy, entityId, stateColors, backgroundColor);

                    case EntityType.IntrusionArea:
                        // Intrusion areas map their own states through IntrusionAreaStatesHelper,
                        // which has built-in default colours.
                        return IntrusionAreaStatesHelper.GetIntrusionAreaStateColor(
                            proxy,
                            entityId,
                            stateColors,
                            backgroundColor);

                    case EntityType.Zone:
                        return GetZoneStateColor(proxy, entityId, stateColors, backgroundColor);

                    case EntityType.Device:
                        return GetDeviceStateColor(proxy, entityId, stateColors, backgroundColor);
                }
            }

            return new SolidColorBrush(backgroundColor);
        }

        /// <summary>
        /// Extracts the visibility of a shape in a state color collection.
        /// </summary>
        /// <param name="proxy"><see cref="IDatastoreProxy"/>.</param>
        /// <param name="entityId">The <see cref="IBOEntity"/> entity id.</param>
        /// <param name="stateColors"><see cref="IList{IStateColor}"/> of custom
        /// <see cref="IStateColor"/> for the color of the border of this figure.</param>
        /// <returns>State color visibility value.</returns>
        public static bool GetVisibility(
            IDatastoreProxy proxy,
            Guid entityId,
            IList<IStateColor> stateColors)
        {
            var entity = proxy?.EntityManager.GetEntity<IBOEntity>(entityId);

            if (entity != null)
            {
                switch (entity.Type)
                {
                    // Access points are always visible; their configured Visible flag is not
                    // consulted here.
                    case EntityType.AccessPoint:
                        return true;

                    case EntityType.IntrusionArea:
                        return IntrusionAreaStatesHelper.GetIntrusionAreaStateVisibility(proxy, entityId, stateColors);

                    case EntityType.Zone:
                        return GetZoneStateVisibility(proxy, entityId, stateColors);

                    case EntityType.Device:
                        return GetDeviceStateVisibility(proxy, entityId, stateColors);
                }
            }

            // A null proxy, an unknown entity or an unhandled type leaves the item visible.
            return true;
        }

        /// <summary>
        /// Finds the corresponding color of the state color collection of an <see cref="IBOZone"/>.
        /// </summary>
        /// <param name="proxy"><see cref="IDatastoreProxy"/>.</param>
        /// <param name="entityId">The <see cref="IBOZone"/> entity id.</param>
        /// <param name="stateColors"><see cref="IList{IStateColor}"/> of custom
        /// <see cref="IStateColor"/> for the color of the border of this figure.</param>
        /// <param name="backgroundColor">The background color.</param>
        /// <returns>State color figure border.</returns>
        public static Brush GetZoneStateColor(
            IDatastoreProxy proxy,
            Guid entityId,
            IEnumerable<IStateColor> stateColors,
            Color backgroundColor)
        {
            // The pattern match also rejects entities that exist but are not zones, and those get
            // the background colour.
            if (proxy.EntityManager.GetEntity<IBOEntity>(entityId) is IBOZone zone && stateColors != null)
            {
                // A stopped zone shows the background colour before any state is looked at.
                if (zone.RunningState == RunningState.NotRunning)
                {
                    return new SolidColorBrush(backgroundColor);
                }

                // The two enumerations are merged into one index space below, because a single
                // stateColors list covers both arming and zone states.
                List<ZoneArmingState> armingStates =
                    Enum.GetValues(typeof(ZoneArmingState))
                        .Cast<ZoneArmingState>()
                        .ToList();

                List<ZoneState> zoneStates =
                    Enum.GetValues(typeof(ZoneState))
                        .Cast<ZoneState>()
                        .ToList();

                // Arming states keep their own integer values as indices.
                var totalStates = armingStates.Select(
                        state => new Tuple<int, object>((int)state, state))
                    .ToList();

                // Zone states whose name already exists as an arming state reuse that arming
                // index. Each other zone state gets the next free number, in enum order. For
                // example, if the highest arming value is 3, the first new zone state gets 4 and
                // the next 5. The stored State values depend on this order, so adding or
                // reordering enum members shifts them.
                foreach (var state in zoneStates)
                {
                    // Matching is by ToString name, not numeric value, because the two enum types
                    // may overlap numerically.
                    if (totalStates.All(s => !s.Item2.ToString().Equals(state.ToString())))
                    {
                        var previousMax = totalStates.Max(s => s.Item1);
                        totalStates.Add(new Tuple<int, object>(previousMax + 1, state));
                    }
                }

                var zoneState = zone.ZoneState;

                var zoneArmingState = zone.ArmingState;

                Tuple<int, object> stateTuple = null;

                // Only NotSupported, Disarmed and Unknown are handled. Any other arming state
                // leaves stateTuple null and gets the background colour.
                switch (zoneArmingState)
                {
                    case ZoneArmingState.NotSupported:
                        return new SolidColorBrush(backgroundColor);

                    case ZoneArmingState.Disarmed:
                        // A bypassed zone shows its Bypassed colour even while disarmed. Otherwise
                        // the Disarmed arming colour applies.
                        stateTuple = zoneState != ZoneState.Bypassed
                            ? totalStates.FirstOrDefault(s => s.Item2.ToString().Equals(zoneArmingState.ToString()))
                            : totalStates.FirstOrDefault(s => s.Item2.ToString().Equals(zoneState.ToString()));
                        break;

                    case ZoneArmingState.Unknown:
                        // With no arming information and no zone state there is nothing to colour.
                        if (zoneState == ZoneState.None)
                        {
                            return new SolidColorBrush(backgroundColor);
                        }

                        // When arming is unknown, the zone state alone selects the colour through
                        // its merged index.
                        stateTuple = totalStates.FirstOrDefault(s => s.Item2.ToString().Equals(zoneState.ToString()));
                        break;
                }

                if (stateTuple == null)
                {
                    return new SolidColorBrush(backgroundColor);
                }

                // The comparison uses the merged index, not the raw enum value of either state.
                var stateColor = stateColors.FirstOrDefault(s => s.State == stateTuple.Item1);

                if (stateColor != null)
                {
                    return new SolidColorBrush(stateColor.Color);
                }
            }

            return new SolidColorBrush(backgroundColor);
        }

        /// <summary>
        /// Finds the corresponding visibility value from the state color collection of an
        /// <see cref="IBOZone"/>.
        /// </summary>
        /// <param name="proxy"><see cref="IDatastoreProxy"/>.</param>
        /// <param name="entityId">The <see cref="IBOZone"/> entity id.</param>
        /// <param name="stateColors"><see cref="IList{IStateColor}"/> of custom
        /// <see cref="IStateColor"/> for the color of the border of this figure.</param>
        /// <returns>State color visibility value.</returns>
        public static bool GetZoneStateVisibility(
            IDatastoreProxy proxy,
            Guid entityId,
            IList<IStateColor> stateColors)
        {
            // The index building below must stay identical to GetZoneStateColor, or colour and
            // visibility would resolve different entries.
            if (proxy.EntityManager.GetEntity<IBOEntity>(entityId) is IBOZone zone && stateColors != null)
            {
                List<ZoneArmingState> armingStates =
                    Enum.GetValues(typeof(ZoneArmingState))
                        .Cast<ZoneArmingState>()
                        .ToList();

                List<ZoneState> zoneStates =
                    Enum.GetValues(typeof(ZoneState))
                        .Cast<ZoneState>()
                        .ToList();

                var totalStates = armingStates.Select(
                        state => new Tuple<int, object>((int)state, state))
                    .ToList();

                foreach (var state in zoneStates)
                {
                    if (totalStates.All(s => !s.Item2.ToString().Equals(state.ToString())))
                    {
                        var previousMax = totalStates.Max(s => s.Item1);
                        totalStates.Add(new Tuple<int, object>(previousMax + 1, state));
                    }
                }

                var zoneState = zone.ZoneState;

                var zoneArmingState = zone.ArmingState;

                Tuple<int, object> stateTuple = null;

                // Unlike the colour lookup, NotSupported is looked up here, and neither a
                // not-running zone nor ZoneState.None short-circuits.
                switch (zoneArmingState)
                {
                    case ZoneArmingState.NotSupported:
                        stateTuple = totalStates.FirstOrDefault(s => s.Item2.ToString().Equals(zoneArmingState.ToString()));
                        break;

                    case ZoneArmingState.Disarmed:
                        stateTuple = zoneState != ZoneState.Bypassed
                            ? totalStates.FirstOrDefault(s => s.Item2.ToString().Equals(zoneArmingState.ToString()))
                            : totalStates.FirstOrDefault(s => s.Item2.ToString().Equals(zoneState.ToString()));
                        break;

                    case ZoneArmingState.Unknown:
                        stateTuple = totalStates.FirstOrDefault(s => s.Item2.ToString().Equals(zoneState.ToString()));
                        break;
                }

                // States with no merged index default to visible.
                if (stateTuple == null)
                {
                    return true;
                }

                var stateColor = stateColors.FirstOrDefault(s => s.State == stateTuple.Item1);

                if (stateColor != null)
                {
                    return stateColor.Visible;
                }
            }

            return true;
        }
    }
}
