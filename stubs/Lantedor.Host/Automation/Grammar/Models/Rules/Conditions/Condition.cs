// Stand-in for the host's rule grammar model: a field compared with a value.
namespace Lantedor.Automation.Grammar.Models.Rules.Conditions
{
    public class Condition : ICondition
    {
        public Condition(FieldName fieldName, Operator @operator, object value)
        {
            FieldName = fieldName;
            Operator = @operator;
            Value = value;
        }

        public FieldName FieldName { get; }

        public Operator Operator { get; }

        /// <summary>A string, Guid, int, long, double, bool, null, or a list of them (List&lt;Guid&gt; when every item is a Guid, List&lt;string&gt; when every item is a string).</summary>
        public object Value { get; }
    }
}
