// Stand-in for the host's rule grammar model: count({record type} where conditions) op count.
using System;
using System.Collections.Generic;

namespace Lantedor.Automation.Grammar.Models.Rules.Conditions
{
    public class RecordCondition : ICondition
    {
        public RecordCondition(Guid recordType, IList<ICondition> conditions, Operator @operator, int count)
        {
            RecordType = recordType;
            Conditions = conditions;
            Operator = @operator;
            Count = count;
        }

        public Guid RecordType { get; }

        /// <summary>The where part (one condition), empty without one.</summary>
        public IList<ICondition> Conditions { get; }

        public Operator Operator { get; }

        public int Count { get; }
    }
}
