using System;
using System.Collections.Generic;
using System.Linq;
using Lantedor.Automation.Grammar;
using Lantedor.Automation.Grammar.Models.Rules;
using Lantedor.Automation.Grammar.Models.Rules.Conditions;
using Lantedor.Automation.Grammar.Models.Rules.Transitions;
using Lantedor.Synergis.Common;
using Lantedor.Synergis.Common.Config;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Routables.Events;

namespace Lantedor.Platform.Windows.Data.Rules
{
    /// <summary>
    /// Source entity validator class which works with the rule's grammar to determine if the source is present and valid.
    /// </summary>
    public static class SourceEntityValidator
    {
        /// <summary>
        /// Sets the method to be used to determine if an event requrires a source
        /// </summary>
        /// <remarks>
        /// This was added as either requiring or not requiring the source argument means all or nothing for a given event.
        /// This means that it is not possible for an event to have it's source entity argument required in some scenarios but not others.
        /// Example event being AC_DoorModeLock, some devices require it, some don't. This method provides a way for CA to validate this.
        /// </remarks>
        public static Func<Guid, bool> IsSourceRequiredForEvent { get; set; } = null;

        /// <summary>
        /// Determines if the conditions specified in the <paramref name="definition"/> are valid.
        /// </summary>
        /// <param name="definition">The grammar definition to analyze.</param>
        /// <param name="version">The definition version.</param>
        /// <returns><c>True</c> if the definition is valid.</returns>
        /// <exception cref="NotSupportedException">Invalid version number.</exception>
        public static bool IsValid(string definition, int version)
        {
            // Only version 0 is understood; any other value throws, which callers see before the
            // try block.
            if (version != 0)
            {
                throw new NotSupportedException($"Version {version} not supported.");
            }

            // Any parse or analysis failure, including the NotSupportedException from IsRequired,
            // reports the definition as invalid rather than throwing.
            try
            {
                var model = ModelBuilder.FromRuleBody(definition, "no-name");
                // Only conditions under event transitions are checked; rules with no event
                // transitions are valid.
                var eventConditions = model.Rules.SelectMany(r => r.States)
                                           .SelectMany(s => s.Transitions)
                                           .OfType<EventTransition>()
                                           .SelectMany(et => et.Runs)
                                           .SelectMany(run => run.Conditions);

                // Invalid conditions are: 
                // An event condition list containing an event which requires a source and does not have a valid source condition
                return !eventConditions.Any(IsSourceMissingOrInvalid);
            }
            catch
            {
                // Errors can be expected due to incomplete definitions (i.e. 'field' instead of a field name)
                return false;
            }
        }

        /// <summary>
        /// Field names are matched case-insensitively, so "eventtype" counts too.
        /// </summary>
        private static bool EventRequiresSource(IEnumerable<Condition> list)
        {
            return list.Where(c => string.Compare(c.FieldName.Name, "EventType", true) == 0)
                       .Any(IsRequired);
        }

        /// <summary>
        /// The event type is packed in the Guid's last eight bytes: bytes 12 to 15 give the int
        /// part and bytes 8 to 11 the ext part, both read in machine byte order.
        /// </summary>
        private static EventTypeData GetEventType(Guid eventGuid)
        {
            var eventGuidArray = eventGuid.ToByteArray();
            var intPart = BitConverter.ToInt32(eventGuidArray, 12);
            var extPart = BitConverter.ToInt32(eventGuidArray, 8);
            return new EventTypeData(intPart, extPart);
        }

        /// <summary>
        /// A source is invalid unless it uses an equality operator and yields at least one Guid; a
        /// null value or strings that fail to parse all count as invalid.
        /// </summary>
        private static bool InvalidSource(Condition condition)
        {
            // Valid operator
            if (condition.Operator != Operator.Equal && condition.Operator != Operator.RelationalEqual)
            {
                return true;
            }

            // Valid source id list
            var guids = new List<Guid>();
            if (condition.Value is Guid guidValue)
            {
                guids.Add(guidValue);
            }

            else if (condition.Value is string strValue && Guid.TryParse(strValue, out Guid strGuid))
            {
                guids.Add(strGuid);
            }

           else if (condition.Value is IEnumerable<Guid> multiGuids)
            {
                guids.AddRange(multiGuids);
            }

            else if (condition.Value is IEnumerable<string> multiStrings)
            {
                // Strings that do not parse are dropped silently, so a mix of good and bad strings
                // is judged only on the good ones.
                guids.AddRange(multiStrings.Select(i => new { Parsed = Guid.TryParse(i, out Guid g), Value = g })
                                           .Where(a => a.Parsed)
                                           .Select(a => a.Value));
            }

            if (guids.Any())
            {
                // One empty Guid or the system configuration Guid in the list invalidates the
                // whole condition.
                return guids.Any(g => g.IsEmpty() || g == Guids.SystemConfiguration);
            }

            return true;
        }

        private static bool IsRequired(Condition condition)
        {
            // Check if EventType = EventType.XYZ
            if (condition.Operator != Operator.Equal)
            {
                // This exception is caught in IsValid and turns into an invalid result.
                throw new NotSupportedException("Can only analyze rules where EventType field is used with '=' operator.");
            }
            var eventGuid = Guid.Empty;
            // Values that are neither a Guid nor a parsable string leave eventGuid empty, and the
            // empty Guid is still passed to the checks below.
            if (condition.Value is string strValue && Guid.TryParse(strValue, out eventGuid))
            {
                eventGuid = Guid.Parse(strValue);
            }
            else if (condition.Value is Guid guidValue)
            {
                eventGuid = guidValue;
            }

            // The delegate, when set, replaces the built-in per-event source lookup entirely.
            if (IsSourceRequiredForEvent != null)
            {
                return IsSourceRequiredForEvent(eventGuid);
            }
            else
            {
                // EventType.XYZ
                return EventBuilder.GetSourceEntityTypes(GetEventType(eventGuid)).Any(entityType => entityType != 0);
            }
        }

        /// <summary>
        /// Each disjunct is judged alone, so a source in one branch does not cover an event type in
        /// another.
        /// </summary>
        private static bool IsSourceMissingOrInvalid(ICondition condition)
        {
            // Check all [EventType = EventType.XYZ] in all disjuctions
            return condition.ToDisjunctiveNormalForm().Select(c => c.OfType<Condition>()).Where(EventRequiresSource).Any(SourceIsMissingOrInvalid);
        }

        private static bool SourceIsMissingOrInvalid(IEnumerable<Condition> list)
        {
            // The comparison is case-insensitive, like the EventType match.
            var sources = list.Where(c => string.Compare(c.FieldName.Name, "Source", true) == 0);

            if (!sources.Any())
            {
                return true;
            }

            // Check all [Source in "..."] in all disjuctions
            return sources.Any(InvalidSource);
        }
    }
}
