using Lantedor.Platform.Interfaces.Rules;
using Lantedor.Synergis.Common.Enumerations.Correlation;

namespace Lantedor.Platform.Windows.Data.Rules
{
    /// <summary>
    /// 
    /// </summary>
    public class RegionConditionModel : ConditionModel<string>
    {
        /// <summary>
        /// 
        /// </summary>
        public const string RegionFieldName = "Event.Location";

        /// <summary>
        /// 
        /// </summary>
        protected override bool RequireQuotes => true;

        /// <inheritdoc />
        public override ExtendedSearchParameterType Type => ExtendedSearchParameterType.RegionOption;

        /// <summary>
        /// Initializes a new instance of the <see cref="RegionConditionModel" /> class.
        /// </summary>
        /// <param name="field">Describes the field tied to this condition model.</param>
        public RegionConditionModel(IFieldDescriptor field) : base(field)
        {
        }

        /// <inheritdoc />
        protected override string GetFieldNameAsString()
        {
            //When added as a subcondition dynamically (when you open the side panel on the advanced tab) the
            //fieldName does not need to be "Event.Location". However, when added as a condition to another
            //categories like "Badges" and "Events", it is mandatory to have the "Event.Location" fieldName,
            //this can not be changed.
            //We use the parent property to know whether it's added dynamically or not.
            return Parent == null ? RegionFieldName : base.GetFieldNameAsString();
        }

        /// <inheritdoc />
        protected override string GetOperatorAsString()
        {
            // Containment operators are rewritten to the spatial Within and NotWithin literals.
            switch (Operator)
            {
                case OperatorType.IsContainedIn:
                    // This goes through RulesHelper and the platform operator enum, unlike the
                    // entity model, which uses OperatorMapper.
                    return RulesHelper.GetLiteralName(Platform.Interfaces.Rules.OperatorType.Within);
                case OperatorType.NotContainsIn:
                    return RulesHelper.GetLiteralName(Platform.Interfaces.Rules.OperatorType.NotWithin);
                default:
                    // Any other operator falls back to the base conversion unchanged.
                    return base.GetOperatorAsString();
            }
        }
    }
}
