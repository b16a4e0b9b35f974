// Stand-in for the host platform's search parameter a correlation data source offers. Categories and entity types are
// kept as a comma-separated list in AdditionalMetadata (entity types by number).
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Lantedor.Sentinel.Common.Enumerations.Images;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Enumerations.Correlation;

namespace Lantedor.Synergis.Common.Interfaces.Correlation
{
    public class CorrelationSupportedSearchParameter
    {
        private CorrelationSupportedSearchParameter(string fieldName, string displayName, bool isOptional, ExtendedSearchParameterType valueType)
        {
            FieldName = fieldName;
            DisplayName = displayName;
            IsOptional = isOptional;
            ValueType = valueType;
        }

        public CorrelationSupportedSearchParameter(string fieldName, string displayName, ExtendedSearchParameterType valueType, IList<ParameterComparison> supportedComparisons, SmallImage icon = SmallImage.None, string additionalMetadata = null)
            : this(fieldName, displayName, false, valueType)
        {
            SupportedComparisons = supportedComparisons ?? new List<ParameterComparison>();
            Icon = icon;
            AdditionalMetadata = additionalMetadata;
        }

        public SmallImage Icon { get; }

        public string FieldName { get; }
        public string DisplayName { get; }
        public bool IsOptional { get; }
        public ExtendedSearchParameterType ValueType { get; }
        public string AdditionalMetadata { get; private set; }
        public int? Minimum { get; private set; }
        public int? Maximum { get; private set; }
        public int? MaxLength { get; private set; }
        public IList<ParameterComparison> SupportedComparisons { get; private set; } = new List<ParameterComparison>();

        public static CorrelationSupportedSearchParameter BuildCategorical(string fieldName, string[] categories, string displayName, bool isOptional)
            => new CorrelationSupportedSearchParameter(fieldName, displayName, isOptional, ExtendedSearchParameterType.Category) { AdditionalMetadata = string.Join(",", categories) };

        public static CorrelationSupportedSearchParameter BuildEntity(string fieldName, string displayName, bool isOptional, List<EntityType> entityTypes)
            => new CorrelationSupportedSearchParameter(fieldName, displayName, isOptional, ExtendedSearchParameterType.EntityCollection)
               {
                   AdditionalMetadata = string.Join(",", entityTypes.Select(t => ((int)t).ToString(CultureInfo.InvariantCulture)))
               };

        public static CorrelationSupportedSearchParameter BuildInt(string fieldName, string displayName, bool isOptional, int minimum, int maximum)
            => new CorrelationSupportedSearchParameter(fieldName, displayName, isOptional, ExtendedSearchParameterType.Integer) { Minimum = minimum, Maximum = maximum };

        public static CorrelationSupportedSearchParameter BuildString(string fieldName, string displayName, bool isOptional)
            => new CorrelationSupportedSearchParameter(fieldName, displayName, isOptional, ExtendedSearchParameterType.String);

        /// <summary>The generic "Radius" term (meters), which is in or not in a distance.</summary>
        public static CorrelationSupportedSearchParameter BuildRadius(bool generic) =>
            new CorrelationSupportedSearchParameter("Radius", "Radius", ExtendedSearchParameterType.RadiusM, new List<ParameterComparison> { ParameterComparison.Contains, ParameterComparison.NotContains });

        /// <summary>The generic "TimeWindow" term.</summary>
        public static CorrelationSupportedSearchParameter BuildTimeWindow(bool generic) =>
            new CorrelationSupportedSearchParameter("TimeWindow", "TimeWindow", ExtendedSearchParameterType.TimeRangeOption, new List<ParameterComparison> { ParameterComparison.Equal });

        public CorrelationSupportedSearchParameter WithComparisons(params ParameterComparison[] comparisons)
        {
            SupportedComparisons = comparisons.ToList();
            return this;
        }

        public CorrelationSupportedSearchParameter WithMaxLength(int maxLength)
        {
            MaxLength = maxLength;
            return this;
        }
    }
}
