using System;

namespace Lantedor.Platform.Windows.Data.Rules
{
    using Lantedor.Platform.Interfaces.Rules;
    using Lantedor.Synergis.Common.Enumerations.Correlation;

    /// <summary>
    /// 
    /// </summary>
    public class TimeRangeConditionModel : ConditionModel<TimeSpan>
    {
        /// <summary>
        /// 
        /// </summary>
        public override ExtendedSearchParameterType Type => ExtendedSearchParameterType.TimeRangeOption;

        /// <summary>
        /// Initializes a new instance of the <see cref="TimeRangeConditionModel"/> class.
        /// </summary>
        /// <param name="field">Describes the field tied to this condition model.</param>
        public TimeRangeConditionModel(IFieldDescriptor field) : base(field)
        {
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="value"></param>
        protected override void SetValue(object value)
        {
            // A TimeSpan input is stored as-is.
            if (value is TimeSpan t)
            {
                Value = t;
                return;
            }

            // Parsing uses the current culture; text that fails to parse and any other type are
            // ignored and keep the prior value.
            if (value is string s && TimeSpan.TryParse(s, out var time))
            {
                Value = time;
            }
        }
    }
}
