namespace Lantedor.Platform.Windows.Data.StateColors
{
    #region Using directives

    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Media;
    using Lantedor.Platform.Interfaces;
    using Lantedor.Synergis.Common.Enumerations;
    using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
    using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

    #endregion

    /// <summary>
    /// Provides utility methods for the <see cref="IntrusionAreaState"/>.
    /// </summary>
    public static class IntrusionAreaStatesHelper
    {
        /// <summary>
        /// Built once in the static constructor and read-only afterwards. It holds the built-in
        /// default colour and visibility of every IntrusionAreaState.
        /// </summary>
        private static readonly IReadOnlyDictionary<IntrusionAreaState, StateColor> s_intrusionAreaStatesToMapItem;
        private static readonly IReadOnlyDictionary<IntrusionAreaState, IntrusionAreaStateSection> s_intrusionAreaStatesToSection;
        /// <summary>
        /// Maps the raw integer value back to the enum value. Alarm-derived members are expected to
        /// sit at 100 plus the alarm value.
        /// </summary>
        private static readonly IReadOnlyDictionary<int, IntrusionAreaState> s_states;
        /// <summary>
        /// Alarm states are offset by 100 so they cannot collide with arming-state values in the
        /// shared integer space. For example, AlarmState value 2 becomes 102.
        /// </summary>
        public const int IntrusionAreaAlarmStateIndexOffset = 100;

        /// <summary>
        /// Initializes static members of the <see cref="IntrusionAreaStatesHelper"/> class.
        /// </summary>
        static IntrusionAreaStatesHelper()
        {
            var intrusionAreaStatesToMapItem = new Dictionary<IntrusionAreaState, StateColor>();
            var intrusionAreaStetaToSection = new Dictionary<IntrusionAreaState, IntrusionAreaStateSection>();

            var states = Enum<IntrusionAreaState>.GetValues();

            // Every enum member must carry the Color, parent enumeration and enumeration
            // attributes. A member missing one causes a failure while this type is being
            // initialised.
            foreach (var state in states)
            {
                // Find info about the color of the shape
                var attribute = state.GetAttributeOfType<ColorAttribute>();
                var color = Color.FromArgb(attribute.A, attribute.R, attribute.G, attribute.B);

                // Find info about from which section comes the state
                var parentEnumerationAttribute = state.GetParentEnumerationAttribute();
                // The parent attribute's Type and Id are converted into a section value. This
                // assumes the Id matches a member of IntrusionAreaStateSection.
                var section = (IntrusionAreaStateSection)Enum.ToObject(parentEnumerationAttribute.Type, parentEnumerationAttribute.Id);

                // Find info is the state is visible
                var enumerationAttribute = state.GetEnumerationAttribute();

                intrusionAreaStatesToMapItem.Add(
                    state,
                    new StateColor { Color = color, State = (int)state, Visible = enumerationAttribute.Visible });

                intrusionAreaStetaToSection.Add(state, section);
            }

            s_intrusionAreaStatesToMapItem = intrusionAreaStatesToMapItem;
            s_intrusionAreaStatesToSection = intrusionAreaStetaToSection;

            // ToDictionary throws if two members share a numeric value, so each member needs a
            // distinct value.
            s_states = states.ToDictionary(k => (int)k, v => v);
        }

        /// <summary>
        /// Compose the valid <see cref="IntrusionAreaState"/> of the provided intrusion area of an
        /// <see cref="IBOIntrusionArea"/>.
        /// </summary>
        /// <remarks>
        /// An <see cref="IntrusionAreaState"/> can have a valid composition of
        /// more than one <see cref="ArmingState"/> or <see cref="AlarmState"/>.
        /// </remarks>
        /// <param name="boIntrusionArea">The business entity.</param>
        /// <returns>The valid <see cref="IntrusionAreaState"/> of the provided intrusion area business object.</returns>
        public static IntrusionAreaState GetMapStateFromIntrusionArea(IBOIntrusionArea boIntrusionArea)
        {
            // Verify if the alarm state is in the possibles
            // Alarm state offset 100 to have an unique value
            var alarmStateIndex = IntrusionAreaAlarmStateIndexOffset + (int)boIntrusionArea.AlarmState;
            // The alarm state is checked before the arming state, so an active alarm overrides the
            // arming display.
            if (s_states.TryGetValue(alarmStateIndex, out IntrusionAreaState intrusionAreaState))
            {
                return intrusionAreaState;
            }

            // Verify if the arming state is in the possibles
            var armingStateIndex = (int)boIntrusionArea.ArmingState;
            if (s_states.TryGetValue(armingStateIndex, out intrusionAreaState))
            {
                return intrusionAreaState;
            }

            // Returned when neither the offset alarm value nor the raw arming value matches a
            // known member.
            return IntrusionAreaState.Unknown;
        }

        /// <summary>
        /// Gets the state color for an intrusion area state.
        /// </summary>
        /// <param name="state"><see cref="IntrusionAreaState"/>.</param>
        /// <returns>The <see cref="StateColor"/> of the provided <see cref="IntrusionAreaState"/>.</returns>
        public static StateColor GetStateColor(IntrusionAreaState state)
        {
            if (s_intrusionAreaStatesToMapItem.TryGetValue(state, out StateColor stateColor))
            {
                // A copy is returned so callers cannot change the cached defaults shared by every
                // caller.
                return new StateColor { Color = stateColor.Color, State = stateColor.State, Visible = stateColor.Visible };
            }

            return null;
        }

        /// <summary>
        /// Finds the corresponding color of the state color collection of an <see cref="IBOIntrusionArea"/>.
        /// </summary>
        /// <param name="proxy"><see cref="IDatastoreProxy"/>.</param>
        /// <param name="entityId">The <see cref="IBOIntrusionArea"/> entity id.</param>
        /// <param name="stateColors"><see cref="IList{IStateColor}"/> of custom
        /// <see cref="IStateColor"/> for the color of the border of this figure.</param>
        /// <param name="backgroundColor">The background color.</param>
        /// <returns>State color figure border.</returns>
        public static Brush GetIntrusionAreaStateColor(IDatastoreProxy proxy, Guid entityId, IList<IStateColor> stateColors, Color backgroundColor)
        {
            IBOIntrusionArea intrusionArea = proxy.EntityManager.GetEntity<IBOIntrusionArea>(entityId);

            if (intrusionArea != null && stateColors != null)
            {
                // An unknown arming state or a stopped area always shows the built-in Unknown
                // colour, even if the user configured another.
                if (intrusionArea.ArmingState == ArmingState.Unknown || intrusionArea.RunningState == RunningState.NotRunning)
                {
                    return new SolidColorBrush(s_intrusionAreaStatesToMapItem[IntrusionAreaState.Unknown].Color);
                }

                var currentMapState = GetMapStateFromIntrusionArea(intrusionArea);

                // User configuration takes priority. The built-in default below is used only when
                // no entry matches.
                var stateColor = stateColors.FirstOrDefault(s => s.State == (int)currentMapState);

                if (stateColor != null)
                {
                    return new SolidColorBrush(stateColor.Color);
                }

                if (s_intrusionAreaStatesToMapItem.TryGetValue(currentMapState, out StateColor s))
                {
                    return new SolidColorBrush(s.Color);
                }
            }

            return new SolidColorBrush(backgroundColor);
        }

        /// <summary>
        /// Find the corresponding visibility value from the state color collection of an <see cref="IBOIntrusionArea"/>.
        /// </summary>
        /// <param name="proxy"><see cref="IDatastoreProxy"/>.</param>
        /// <param name="entityId">The <see cref="IBOIntrusionArea"/> entity id.</param>
        /// <param name="stateColors"><see cref="IList{IStateColor}"/> of custom
        /// <see cref="IStateColor"/> for the color of the border of this figure.</param>
        /// <returns>State color visibility value.</returns>
        public static bool GetIntrusionAreaStateVisibility(
            IDatastoreProxy proxy,
            Guid entityId,
            IList<IStateColor> stateColors)
        {
            var intrusionArea = proxy.EntityManager.GetEntity<IBOIntrusionArea>(entityId);

            // An empty list is treated like no configuration and leaves the area visible.
            if (intrusionArea != null && stateColors != null && stateColors.Count > 0)
            {
                // An entry matches when its State minus the offset equals the alarm value. For
                // example, a stored 103 matches alarm value 3.
                var stateColor = stateColors.FirstOrDefault(
                    s => s.State - IntrusionAreaAlarmStateIndexOffset == (int)intrusionArea.AlarmState);
                if (stateColor != null)
                {
                    return stateColor.Visible;
                }

                // Arming-state entries are compared by their raw value with no offset.
                stateColor = stateColors.FirstOrDefault(s => s.State == (int)intrusionArea.ArmingState);
                if (stateColor != null)
                {
                    return stateColor.Visible;
                }
            }

            return true;
        }

        public static IntrusionAreaStateSection GetSection(IntrusionAreaState state)
        {
            if (s_intrusionAreaStatesToSection.TryGetValue(state, out var section))
            {
                return section;
            }

            // Returned for any state that has no entry in the section map.
            return IntrusionAreaStateSection.Unknown;
        }
    }
}
