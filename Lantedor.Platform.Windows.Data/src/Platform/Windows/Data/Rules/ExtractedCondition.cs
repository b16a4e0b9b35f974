/*
 * Copies a grammar condition into the read-only IRuleCondition shape. A field condition supplies
 * the field's format attributes, full name, mapped operator and literal value. A self-reference
 * condition supplies the left field's name, the operator and the right field's full name as
 * Variable.
 */
using System.Collections.Generic;
using Lantedor.Automation.Grammar.Models.Rules.Conditions;
using Lantedor.Collections;
using Lantedor.Platform.Interfaces.Rules;

namespace Lantedor.Platform.Windows.Data.Rules
{
    public class ExtractedCondition : IRuleCondition
    {
        #region Public properties

        public IDictionary<string, string> Attributes { get; }

        public string FieldName { get; }

        public OperatorType Operator { get; }

        public object Value { get; }

        public string Variable { get; }
        #endregion

        internal ExtractedCondition(ICondition condition)
        {
            var fieldCondition = condition as Condition;

            if (fieldCondition != null)
            {
                Attributes = fieldCondition.FieldName.Format;
                FieldName = fieldCondition.FieldName.FullName;
                Operator = RulesHelper.ToOperatorType(fieldCondition.Operator);
                Value = fieldCondition.Value;
            }

            // Both type checks run independently. If the input is neither type, every property
            // keeps its default value. For a self-reference condition, Attributes and Value stay
            // null.
            var selfReferenceCondition = condition as SelfReferenceCondition;

            if (selfReferenceCondition != null)
            {
                FieldName = selfReferenceCondition.Left.FullName;
                Operator = RulesHelper.ToOperatorType(selfReferenceCondition.Operator);
                Variable = selfReferenceCondition.Right.FullName;
            }
        }
    }
}
