using Lantedor.Platform.Interfaces.Rules;
using Lantedor.Synergis.Common.Enumerations.Correlation;

namespace Lantedor.Platform.Windows.Data.Rules
{
    /// <summary>
    /// Type specific condition for bool parameters
    /// </summary>
    public class BoolConditionModel : ConditionModel<bool>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BoolConditionModel"/> class.
        /// </summary>
        /// <param name="field">The field used.</param>
        public BoolConditionModel(IFieldDescriptor field)
            : base(field)
        {
        }

        /// <summary>
        /// Gets the type of search parameter for the condition.
        /// </summary>
        public override ExtendedSearchParameterType Type => ExtendedSearchParameterType.Bool;

        /// <summary>
        /// Gets the bool value converted to string.
        /// </summary>
        /// <returns>The bool value converted to string.</returns>
        protected override string GetValueAsString()
        {
            // Lowercases to true or false; the base conversion would give True or False.
            return Value.ToString().ToLowerInvariant();
        }
    }
}
