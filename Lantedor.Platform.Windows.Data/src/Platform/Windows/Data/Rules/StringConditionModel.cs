using System;
using System.Collections.Generic;
using System.Linq;

// ReSharper disable ForCanBeConvertedToForeach

namespace Lantedor.Platform.Windows.Data.Rules
{
    using Lantedor.Platform.Interfaces.Rules;
    using Lantedor.Synergis.Common.Enumerations.Correlation;

    /// <summary>
    /// 
    /// </summary>
    public class StringConditionModel : ConditionModel<string>
    {
        /// <summary>
        /// 
        /// </summary>
        public int MaxLength { get; private set; } = DefaultMaxLength;

        /// <summary>
        /// List values are joined with this character followed by a space, for example "a; b".
        /// </summary>
        public const char Separator = ';';

        /// <summary>
        /// 
        /// </summary>
        public const int DefaultMaxLength = 250;

        /// <summary>
        /// 
        /// </summary>
        public override bool SupportsVariable => true;

        /// <summary>
        /// 
        /// </summary>
        public override ExtendedSearchParameterType Type => ExtendedSearchParameterType.StringOption;

        /// <summary>
        /// Whether or not the content of the <see cref="Value" /> property needs to be quoted when converted to
        /// the SQL search string format. Often used in conjunction with <see cref="GetValueAsString" />.
        /// </summary>
        protected override bool RequireQuotes => true;

        /// <summary>
        /// Initializes a new instance of the <see cref="StringConditionModel" /> class.
        /// </summary>
        /// <param name="field">Describes the field tied to this condition model.</param>
        public StringConditionModel(IFieldDescriptor field) : base(field)
        {
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="value"></param>
        protected override void SetValue(object value)
        {
            // Each item is trimmed before joining, so [" a ", "b"] becomes "a; b".
            if (value is IEnumerable<string> stringList)
            {
                // A null item in the list would throw on Trim.
                base.SetValue(string.Join($"{Separator} ", stringList.Select(m => m.Trim())));
                return;
            }

            base.SetValue(value);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        protected override string GetValueAsString()
        {
            // A missing value is emitted as an empty string, so the query never receives a null
            // operand.
            return base.GetValueAsString() ?? string.Empty;
        }
    }
}
