using System;
using System.Collections.Generic;
using Lantedor.Automation.Grammar.Models.Rules.Conditions;
using Lantedor.Automation.Grammar.Models.Rules.Enums;
using Lantedor.Platform.Interfaces.Rules;

namespace Lantedor.Platform.Windows.Data.Rules
{
    /// <summary>
    /// This class represents a post conditions found within rule body
    /// </summary>
    public sealed class ExtractedPostCondition : IRulePostCondition
    {
        #region Private members

        private readonly List<IRuleCondition> _conditions = new List<IRuleCondition>();
        #endregion

        #region Public properties

        public LogicalOperatorType BindingOperator { get; }

        /// <summary>
        /// List of conditions expected for post-condition
        /// </summary>
        public IList<IRuleCondition> Conditions => _conditions;

        /// <summary>
        /// Number of required entities for post-conditions
        /// </summary>
        public int Count { get; }

        /// <summary>
        /// Operator (e.g: '=' '>=' '<=')
        /// </summary>
        public OperatorType Operator { get; }

        /// <summary>
        /// GUID for entities type expected
        /// </summary>
        public Guid RecordType { get; }
        #endregion

        /// <summary>
        /// This constructor adds no conditions, so Conditions starts empty.
        /// </summary>
        internal ExtractedPostCondition(RecordCondition condition, LogicalOperator op)
        {
            RecordType = condition.RecordType;
            Count = condition.Count;
            Operator = RulesHelper.ToOperatorType(condition.Operator);
            // Only Conjunction maps to AND; every other LogicalOperator value becomes OR.
            BindingOperator = (op == LogicalOperator.Conjunction)
                ? LogicalOperatorType.AND
                : LogicalOperatorType.OR;
        }
    }
}
