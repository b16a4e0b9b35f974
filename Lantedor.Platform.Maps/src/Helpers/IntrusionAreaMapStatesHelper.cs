namespace Lantedor.Platform.Maps.Helpers
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Media;
    using Lantedor.Platform.Maps.Common;
    using Lantedor.Platform.Maps.MapObjects;
    using Lantedor.Synergis.Common.Enumerations;
    using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
    using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

    /// <summary>
    /// Intrusion Panel Utilities definition.
    /// </summary>
    public static class IntrusionAreaMapStatesHelper
    {
        /// <summary>
        /// The color associated to each map state.
        /// </summary>
        private static readonly IReadOnlyDictionary<IntrusionAreaMapState, MapItemStateColor> s_intrusionAreaStatesToMapItem;

        /// <summary>
        /// Built in the static constructor alongside the color table. Both hold one entry per enum
        /// member.
        /// </summary>
        private static readonly IReadOnlyDictionary<IntrusionAreaMapState, IntrusionAreaStateSection> s_intrusionAreaStatesToSection;

        /// <summary>
        /// Runs once, on first use of the type. Every IntrusionAreaMapState member must carry a
        /// ColorAttribute, a parent enumeration attribute and an enumeration attribute. A member
        /// missing one throws here, and the type then fails to initialize for the rest of the
        /// process.
        /// </summary>
        static IntrusionAreaMapStatesHelper()
        {
            var intrusionAreaStatesToMapItem = new Dictionary<IntrusionAreaMapState, MapItemStateColor>();
            var intrusionAreaStatesToSection = new Dictionary<IntrusionAreaMapState, IntrusionAreaStateSection>();

            var values = Enum<IntrusionAreaMapState>.GetValues();
            foreach (var state in values)
            {
                var colorAttribute = state.GetAttributeOfType<ColorAttribute>();
                var color = Color.FromArgb(colorAttribute.A, colorAttribute.R, colorAttribute.G, colorAttribute.B);

                var parentEnumerationAttribute = state.GetParentEnumerationAttribute();
                // The parent attribute's Id must name a value of IntrusionAreaStateSection.
                // Otherwise the cast either throws or yields an undefined section value.
                var parent = (IntrusionAreaStateSection)Enum.ToObject(parentEnumerationAttribute.Type, parentEnumerationAttribute.Id);

                var enumerationAttribute = state.GetEnumerationAttribute();

                // State holds the enum's integer value, the same key used in s_mapStates and in
                // the user's stateColors lists.
                intrusionAreaStatesToMapItem.Add(state, new MapItemStateColor { Color = color, State = (int)state, Visible = enumerationAttribute.Visible });
                intrusionAreaStatesToSection.Add(state, parent);
            }

            s_intrusionAreaStatesToMapItem = intrusionAreaStatesToMapItem;
            s_intrusionAreaStatesToSection = intrusionAreaStatesToSection;
            // ToDictionary throws on duplicate keys, so no two IntrusionAreaMapState members may
            // share an integer value.
            s_mapStates = values.ToDictionary(k => (int)k, v => v);
        }

        /// <summary>
        /// The alarm state index offset used to find the proper state associated to Input or Output Link.
        /// </summary>
        public const int IntrusionAreaAlarmStateIndexOffset = 100;

        /// <summary>
        /// Keyed by enum integer value. It covers arming states directly and alarm states at
        /// IntrusionAreaAlarmStateIndexOffset plus the alarm value.
        /// </summary>
        private static readonly IReadOnlyDictionary<int, IntrusionAreaMapState> s_mapStates;

        /// <summary>
        /// The alarm state takes precedence over the arming state. Alarm states are keyed at the
        /// offset plus their value, so AlarmState 3 is looked up as 103. Arming-state values must
        /// stay below the offset, or the two ranges collide.
        /// </summary>
        public static IntrusionAreaMapState GetMapStateFromIntrusionArea(IBOIntrusionArea boIntrusionArea)
        {
            // Reference the alarm state using the offset when present.
            var mapStateIndex = IntrusionAreaAlarmStateIndexOffset + (int)boIntrusionArea.AlarmState;
            if (s_mapStates.TryGetValue(mapStateIndex, out var value))
            {
                return value;
            }

            // Otherwise, reference the arming state.
            mapStateIndex = (int)boIntrusionArea.ArmingState;
            if (s_mapStates.TryGetValue(mapStateIndex, out value))
            {
                return value;
            }

            // Reached when neither the alarm key nor the arming key is a defined map state.
            return IntrusionAreaMapState.Unknown;
        }

        /// <summary>
        /// Gets the color associated to an intrusion map state.
        /// </summary>
        /// <param name="state">The intrusion map state.</param>
        /// <returns>The associated <see cref="MapItemStateColor"/>, if any; otherwise <see langword="null"/> .</returns>
        public static MapItemStateColor GetMapItemStateColor(IntrusionAreaMapState state)
        {
            // Returns a new copy, so a caller changing Color or Visible does not alter the shared
            // default table.
            return s_intrusionAreaStatesToMapItem.TryGetValue(state, out var colorMap)
                ? new MapItemStateColor
                {
                    Color = colorMap.Color,
                    State = colorMap.State,
                    Visible = colorMap.Visible
                }
                : null;
        }

        /// <summary>
        /// Gets the color associated to the given <see cref="IBOIntrusionArea"/> entity.
        /// </summary>
        /// <param name="proxy">A datastore proxy.</param>
        /// <param name="entityId">An intrusion area id.</param>
        /// <param name="stateColors">Be list of associated <see cref="IntrusionAreaMapState"/> to find relevant color.</param>
        /// <param name="backgroundColor">The intrusion panel logical view background color.</param>
        /// <returns>The associated color.</returns>
        public static Brush GetIntrusionAreaStateColor(
            IDatastoreProxy proxy,
            Guid entityId,
            List<MapItemStateColor> stateColors,
            Color backgroundColor)
        {
            var currentBoIntrusionArea = proxy.EntityManager.GetEntity<IBOIntrusionArea>(entityId);
            if (currentBoIntrusionArea != null && stateColors != null)
            {
                // Disarmed or stopped areas take the background color before any alarm lookup, so
                // an alarm on such an area is not colored.
                if (currentBoIntrusionArea.ArmingState == ArmingState.Disarmed || currentBoIntrusionArea.RunningState == RunningState.Stopped)
                {
                    return new SolidColorBrush(backgroundColor);
                }

                // Throws if proxy is null, since it is dereferenced without a null check.
                var currentMapState = GetMapStateFromIntrusionArea(currentBoIntrusionArea);

                // Seach by state.
                var matchState = stateColors.FirstOrDefault(s => s.State == (int)currentMapState);
                // A user-configured color for the state wins over the attribute default.
                if (matchState != null)
                {
                    return new SolidColorBrush(matchState.Color);
                }

                // Otherwise, find the default associated color.
                if (s_intrusionAreaStatesToMapItem.TryGetValue(currentMapState, out var value))
                {
                    return new SolidColorBrush(value.Color);
                }
            }

            // Returns the logical view background color by default (ex: IBOIntrusionArea is null, etc.).
            return new SolidColorBrush(backgroundColor);
        }

        /// <summary>
        /// Gets the visibility associated to the given <see cref="IBOIntrusionArea"/> entity.
        /// </summary>
        /// <param name="proxy">A datastore proxy.</param>
        /// <param name="entityId">An intrusion area id.</param>
        /// <param name="stateColors">Be list of associated <see cref="IntrusionAreaMapState"/> to find relevant color.</param>
        /// <returns>The associated visibility.</returns>
        public static bool GetIntrusionAreaStateVisibility(
            IDatastoreProxy proxy,
            Guid entityId,
            List<MapItemStateColor> stateColors)
        {
            var intrusionArea = proxy.EntityManager.GetEntity<IBOIntrusionArea>(entityId);
            // An empty or null list, or a missing area, leaves the shape visible.
            if (intrusionArea != null && stateColors != null && stateColors.Count > 0)
            {
                // Compares in offset space: a list entry with State 105 matches AlarmState 5.
                // Unlike the color path, disarmed and stopped areas are not special-cased here.
                var matchState = stateColors.FirstOrDefault(s => s.State - IntrusionAreaAlarmStateIndexOffset == (int)intrusionArea.AlarmState);
                if (matchState != null)
                {
                    return matchState.Visible;
                }

                // Only reached when no alarm entry matched, mirroring the alarm-first order of
                // GetMapStateFromIntrusionArea.
                matchState = stateColors.FirstOrDefault(s => s.State == (int)intrusionArea.ArmingState);
                if (matchState != null)
                {
                    return matchState.Visible;
                }
            }

            return true;
        }

        /// <summary>
        /// Gets the section associated to the given state.
        /// </summary>
        /// <param name="state">A <see cref="IntrusionAreaMapState"/>.</param>
        /// <returns>The associated <see cref="IntrusionAreaStateSection"/>.</returns>
        public static IntrusionAreaStateSection GetSection(IntrusionAreaMapState state)
        {
            // Falls back to Unknown for any value not declared in the enum, such as a cast
            // integer.
            if (s_intrusionAreaStatesToSection.TryGetValue(state, out var section))
            {
                return section;
            }

            return IntrusionAreaStateSection.Unknown;
        }
    }
}
