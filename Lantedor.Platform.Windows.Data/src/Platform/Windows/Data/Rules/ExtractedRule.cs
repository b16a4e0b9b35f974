/*
 * Wraps a parsed grammar rule as an IEventRuleDefinition. FromModel turns each grammar state into
 * an ExtractedState, or returns the empty rule when the first state has no event transition. The
 * constructor then scans every transition's conditions for an EventType field to collect trigger
 * GUIDs. InitialConditions and PostConditions read only the first transition of the first state.
 * ExtractEntities walks every state, transition and post-condition for Source values. The states
 * list is kept by reference, not copied.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lantedor.Automation.Grammar.Models.Rules;
using Lantedor.Automation.Grammar.Models.Rules.Conditions;
using Lantedor.Automation.Grammar.Models.Rules.Enums;
using Lantedor.Automation.Grammar.Models.Rules.Transitions;
using Lantedor.Collections.Generic;
using Lantedor.Platform.Interfaces.Rules;

namespace Lantedor.Platform.Windows.Data.Rules
{
    /// <summary>
    /// This class represents a rule extracted from rule definition
    /// </summary>
    public sealed class ExtractedRule : IEventRuleDefinition
    {
        #region Private members

        /// <summary>
        /// Trigger GUIDs in scan order; a List is used, so the same GUID found twice is kept twice.
        /// </summary>
        private readonly List<Guid> _triggers = new List<Guid>();
        private readonly IList<IRuleState> _states;
        #endregion

        #region Public properties

        /// <summary>
        /// Conditions of the first transition of the first state
        /// </summary>
        public IList<IRuleCondition> InitialConditions
        {
            // Yields null when there are no states or the first state has no transitions; no empty
            // list is substituted.
            get
            {
                // Initial conditions are contained in the first transition of the first state in the rule (initial)
                return States?.FirstOrDefault()?.Transitions?.FirstOrDefault()?.Conditions;
            }
        }

        /// <summary>
        /// Post-conditions of the first transition of the first state
        /// </summary>
        public IList<IRulePostCondition> PostConditions
        {
            // Same lookup path as InitialConditions, so it is null in the same cases.
            get
            {
                // Post-conditions are contained in the first transition of the first state in the rule (initial)
                return States?.FirstOrDefault()?.Transitions?.FirstOrDefault()?.PostConditions;
            }
        }

        /// <summary>
        /// All the triggers defined in the rule.
        /// </summary>
        public IEnumerable<Guid> Triggers
        {
            get { return _triggers; }
        }
        #endregion
        #region Public properties

        public string Code { get; }

        public int Version { get; }

        public string Name { get; }

        public IList<IRuleState> States
        {
            get { return _states; }
        }
        #endregion

        internal ExtractedRule(string code, int version, string name, IList<IRuleState> states)
        {
            Code = code;
            Version = version;
            Name = name;
            _states = states;

            // states must be non-null: the ?. chain only guards against a null States, and a null
            // triggers sequence cannot be enumerated. Empty and FromModel both pass a list. The
            // field-name test ignores case, so "eventtype" also matches.
            var triggers = States
                ?.SelectMany(s => s.Transitions)
                ?.SelectMany(t => t.Conditions)
                ?.Where(c => string.Compare(c.FieldName, "EventType", true) == 0)
                ?.Select(c => c.Value);
            foreach (var trigger in triggers)
            {
                // A trigger value may be a boxed Guid or its string form. Any other value,
                // including null or an unparseable string, is skipped silently.
                if (trigger is Guid)
                {
                    var guid = (Guid)trigger;
                    _triggers.Add(guid);
                }
                else
                {
                    var str = trigger as string;

                    if (str != null)
                    {
                        Guid guid;
                        if (Guid.TryParse(str, out guid))
                        {
                            _triggers.Add(guid);
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Extracts all of the entities in the rule.
        /// </summary>
        /// <returns></returns>
        public IList<Guid> ExtractEntities()
        {
            // The HashSet lists an entity once even when several Source conditions name it; the
            // order of the returned list is not defined.
            HashSet<Guid> entities = new HashSet<Guid>();
            // Both flags are true, so conditions nested inside post-conditions are searched as
            // well as transition conditions.
            var conditions = ExtractConditions(true, true);

            foreach (var condition in conditions)
            {
                // Unlike the EventType test in the constructor, this match is exact and
                // case-sensitive.
                if (condition.FieldName == "Source")
                {
                    var entityId = ExtractEntitiesFromCondition(condition);
                    if (entityId != null && entityId.Any())
                    {
                        entities.AddRange(entityId);
                    }
                }
            }
            return entities.ToList();
        }

        /// <summary>
        /// Validation is passed the stored definition text and version, not the extracted states.
        /// </summary>
        public bool HasValidSourceConditions() => SourceEntityValidator.IsValid(Code, Version);

        internal static ExtractedRule Empty()
        {
            // With no states, InitialConditions and PostConditions are null, and Triggers and
            // ExtractEntities are empty.
            return new ExtractedRule(string.Empty, 0, null, new List<IRuleState>());
        }

        internal static ExtractedRule FromModel(Rule rule, string code, int version)
        {
            // A rule qualifies when any transition of its first state is an EventTransition. If
            // none is, or States is null, the empty rule is returned.
            var eventTransition = rule.States?.FirstOrDefault()?.Transitions?.OfType<EventTransition>()?.FirstOrDefault();

            if (eventTransition == null)
            {
                return Empty();
            }

            // rule.States is non-null here because eventTransition was found through it.
            var states = rule.States.Select(s => new ExtractedState(s)).Cast<IRuleState>().ToList();

            return new ExtractedRule(code, version, rule.Name, states);
        }

        /// <summary>
        /// The flags choose which sources are gathered. Results follow state order, then transition
        /// order, with a transition's own conditions placed before its post-condition ones. States
        /// whose Transitions is null are skipped.
        /// </summary>
        private IList<IRuleCondition> ExtractConditions(bool conditions, bool postConditions)
        {
            var result = new List<IRuleCondition>();

            if (_states != null)
            {
                foreach (var state in _states)
                {
                    if (state.Transitions != null)
                    {
                        foreach (var transition in state.Transitions)
                        {
                            if (conditions)
                            {
                                result.AddRange(transition.Conditions);
                            }

                            if (postConditions)
                            {
                                foreach (var postCondition in transition.PostConditions)
                                {
                                    result.AddRange(postCondition.Conditions);
                                }
                            }
                        }
                    }
                }
            }

            return result;
        }

        private IList<Guid> ExtractEntitiesFromCondition(IRuleCondition condition)
        {
            var result = new List<Guid>();

            // Three value shapes are accepted: a parseable GUID string, a boxed Guid, or an
            // IEnumerable<Guid>. Anything else, including null or a non-GUID string, yields an
            // empty list.
            string strValue = condition.Value as string;
            Guid guidValue;

            if (strValue != null && Guid.TryParse(strValue, out guidValue))
            {
                result.Add(guidValue);
            }
            else
            {
                // Either a single entity or a collection of entities.
                var entityId = condition.Value as Guid?;

                // The as Guid? cast succeeds only when the value is a boxed Guid.
                if( entityId.HasValue )
                {
                    result.Add(entityId.Value);
                }
                else
                {
                    // For example, a List<Guid> or a Guid[] value matches here and adds every
                    // element.
                    var entities = condition.Value as IEnumerable<Guid>;
                    if (entities != null)
                    {
                        result.AddRange(entities);
                    }
                }
            }

            return result;
        }
    }
}
