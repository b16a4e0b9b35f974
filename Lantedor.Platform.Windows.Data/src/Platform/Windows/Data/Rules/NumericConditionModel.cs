using System;

namespace Lantedor.Platform.Windows.Data.Rules
{
    using Lantedor.Platform.Interfaces.Rules;
    using Lantedor.Synergis.Common.Enumerations.Correlation;

    /// <summary>
    /// 
    /// </summary>
    public class IntConditionModel : ConditionModel<int>
    {
        /// <summary>
        /// 
        /// </summary>
        public int Min { get; private set; } = int.MinValue;

        /// <summary>
        /// 
        /// </summary>
        public int Max { get; private set; } = int.MaxValue;

        /// <summary>
        /// 
        /// </summary>
        public override bool SupportsVariable => true;

        /// <summary>
        /// 
        /// </summary>
        public override ExtendedSearchParameterType Type => ExtendedSearchParameterType.IntOption;

        /// <summary>
        /// Initializes a new instance of the <see cref="IntConditionModel" /> class.
        /// </summary>
        /// <param name="field">Describes the field tied to this condition model.</param>
        public IntConditionModel(IFieldDescriptor field) : base(field)
        {
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="value"></param>
        protected override void SetValue(object value)
        {
            // Non-numeric input is ignored, so the previous value stays in place.
            if (IsNumericType(value))
            {
                // Convert.ToInt32 rounds fractions to even (2.5 gives 2) and throws
                // OverflowException for values outside the int range.
                Value = Convert.ToInt32(value);
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        protected override object GetValue()
        {
            // The stored property value is converted again, so a boxed value of another numeric
            // type still comes back as int.
            return Convert.ToInt32(GetValue(ValueProperty));
        }
    }

    /// <summary>
    /// 
    /// </summary>
    public class DoubleConditionModel : ConditionModel<double>
    {
        /// <summary>
        /// 
        /// </summary>
        public override bool SupportsVariable => true;

        /// <summary>
        /// 
        /// </summary>
        public override ExtendedSearchParameterType Type => ExtendedSearchParameterType.Double;

        /// <summary>
        /// Initializes a new instance of the <see cref="DoubleConditionModel" /> class.
        /// </summary>
        /// <param name="field">Describes the field tied to this condition model.</param>
        public DoubleConditionModel(IFieldDescriptor field) : base(field)
        {
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="value"></param>
        protected override void SetValue(object value)
        {
            // Non-numeric input is ignored and does not clear the current value.
            if (IsNumericType(value))
            {
                Value = Convert.ToDouble(value);
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        protected override object GetValue()
        {
            // The result is always returned as a boxed double, whatever numeric type is stored in
            // the property.
            return Convert.ToDouble(GetValue(ValueProperty));
        }
    }


    /// <summary>
    /// 
    /// </summary>
    public class LongConditionModel : ConditionModel<long>
    {
        /// <summary>
        /// 
        /// </summary>
        public long Min { get; private set; } = long.MinValue;

        /// <summary>
        /// 
        /// </summary>
        public long Max { get; private set; } = long.MaxValue;

        /// <summary>
        /// 
        /// </summary>
        public override bool SupportsVariable => true;

        /// <summary>
        /// 
        /// </summary>
        public override ExtendedSearchParameterType Type => ExtendedSearchParameterType.Long;

        /// <summary>
        /// Initializes a new instance of the <see cref="LongConditionModel" /> class.
        /// </summary>
        /// <param name="field">Describes the field tied to this condition model.</param>
        public LongConditionModel(IFieldDescriptor field) : base(field)
        {
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="value"></param>
        protected override void SetValue(object value)
        {
            // Convert.ToInt64 rounds fractional input and throws on values outside the long range.
            if (IsNumericType(value))
            {
                Value = Convert.ToInt64(value);
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        protected override object GetValue()
        {
            // The value is normalised to a boxed long.
            return Convert.ToInt64(GetValue(ValueProperty));
        }
    }
}
