/*
 * Flattens the condition tree of an event transition into two lists exposed through
 * IRuleTransition: plain conditions and record-based post conditions. The constructor reads only
 * the first condition of the first run and passes it to a recursive walk through logical and group
 * nodes, which carries the logical operator that applies at each point. Each record node becomes a
 * post condition tagged with that operator, and its child conditions are collected into that post
 * condition's list. Other transition kinds leave both lists empty.
 */
using System.Collections.Generic;
using System.Linq;
using Lantedor.Automation.Grammar.Models.Rules.Conditions;
using Lantedor.Automation.Grammar.Models.Rules.Transitions;
using Lantedor.Platform.Interfaces.Rules;

namespace Lantedor.Platform.Windows.Data.Rules
{
    public sealed class ExtractedTransition : IRuleTransition
    {
        /// <summary>
        /// Conditions that must be true in order for the action to get out
        /// </summary>
        private readonly List<IRuleCondition> _conditions;

        /// <summary>
        /// Post conditions that must be performed after the action get out and true
        /// </summary>
        private readonly List<IRulePostCondition> _postConditions;

        /// <summary>
        /// Gets list of all conditions for the event and state based rules
        /// </summary>
        public IList<IRuleCondition> Conditions => _conditions;

        /// <summary>
        /// Gets list of all post conditions for the event based rules
        /// </summary>
        public IList<IRulePostCondition> PostConditions => _postConditions;

        /// <summary>
        /// Initializes an instance of ExtractedTransition
        /// </summary>
        internal ExtractedTransition(Transition transition)
        {
            _conditions = new List<IRuleCondition>();
            _postConditions = new List<IRulePostCondition>();

            // Non-event transitions skip this block, so both lists stay empty but non-null.
            if (transition is EventTransition eventTransition)
            {
                if (eventTransition.Runs?.FirstOrDefault()?.Conditions is IEnumerable<ICondition> { } conditions && conditions.FirstOrDefault() is { } condition)
                {
                    IList<IRuleCondition> conditionStore = _conditions;
                    IList<IRulePostCondition> postConditionStore = _postConditions;
                    // The walk starts with the root's own operator when the root is logical, so in
                    // R AND X the left record R is tagged AND.
                    var op = (condition as LogicalCondition)?.Operator ?? Automation.Grammar.Models.Rules.Enums.LogicalOperator.None;
                    AddConditionRecursive(condition, ref conditionStore, ref postConditionStore, op);
                }
            }
        }

        /// <summary>
        /// The operator argument is used only by record nodes, which store it in their post
        /// condition; plain leaves ignore it.
        /// </summary>
        private static void AddConditionRecursive(ICondition? condition, ref IList<IRuleCondition> store, ref IList<IRulePostCondition> storePostConditions, Automation.Grammar.Models.Rules.Enums.LogicalOperator op)
        {
            if (condition is null)
            {
                return;
            }

            if (condition is LogicalCondition logicalCondition)
            {
                AddConditionRecursive(logicalCondition.Left, ref store, ref storePostConditions, op);
                // The right operand takes this node's operator, while the left keeps the one
                // inherited from above; for X OR R, R is recorded with OR.
                AddConditionRecursive(logicalCondition.Right, ref store, ref storePostConditions, logicalCondition.Operator);
            }
            else if (condition is GroupCondition groupCondition)
            {
                // A group restarts the operator from its own inner expression, so the operator
                // outside the parentheses does not reach inside it.
                op = (groupCondition.Inner as LogicalCondition)?.Operator ?? Automation.Grammar.Models.Rules.Enums.LogicalOperator.None;
                AddConditionRecursive(groupCondition.Inner, ref store, ref storePostConditions, op);
            }
            else if (condition is RecordCondition recordCondition)
            {
                var postCondition = new ExtractedPostCondition(recordCondition, op);
                storePostConditions.Add(postCondition);

                if (recordCondition.Conditions is not null)
                {
                    foreach (var innerCondition in recordCondition.Conditions)
                    {
                        IList<IRuleCondition> innerConditions = postCondition.Conditions;
                        // Children go into the post condition's own list with no operator, but a
                        // nested record still adds its post condition to the shared top-level
                        // list.
                        AddConditionRecursive(innerCondition, ref innerConditions, ref storePostConditions,
                            Automation.Grammar.Models.Rules.Enums.LogicalOperator.None);
                    }
                }
            }
            else if (condition is not null)
            {
                var conditionToBeAdded = condition;
                store.Add(new ExtractedCondition(conditionToBeAdded));
            }
        }
    }
}
