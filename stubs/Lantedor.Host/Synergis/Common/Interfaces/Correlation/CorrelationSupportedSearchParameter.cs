// Stand-in for the host's description of one searchable field of a correlation data source.
using System.Collections.Generic;
using Lantedor.Sentinel.Common.Enumerations.Images;
using Lantedor.Synergis.Common.Enumerations.Correlation;

namespace Lantedor.Synergis.Common.Interfaces.Correlation
{
    public class CorrelationSupportedSearchParameter
    {
        public CorrelationSupportedSearchParameter(string fieldName, string displayName, ExtendedSearchParameterType valueType, IList<ParameterComparison> supportedComparisons, SmallImage icon = SmallImage.None, string additionalMetadata = null)
        {
            FieldName = fieldName;
            DisplayName = displayName;
            ValueType = valueType;
            SupportedComparisons = supportedComparisons ?? new List<ParameterComparison>();
            Icon = icon;
            AdditionalMetadata = additionalMetadata;
        }

        public string FieldName { get; }
        public string DisplayName { get; }
        public ExtendedSearchParameterType ValueType { get; }
        public IList<ParameterComparison> SupportedComparisons { get; }
        public SmallImage Icon { get; }

        /// <summary>Comma-separated extra data (the entity type numbers of an entity field, the categories of a category field).</summary>
        public string AdditionalMetadata { get; }

        /// <summary>The generic "Radius" term (meters), which is in or not in a distance.</summary>
        public static CorrelationSupportedSearchParameter BuildRadius(bool generic) =>
            new CorrelationSupportedSearchParameter("Radius", "Radius", ExtendedSearchParameterType.RadiusM, new List<ParameterComparison> { ParameterComparison.Contains, ParameterComparison.NotContains });

        /// <summary>The generic "TimeWindow" term.</summary>
        public static CorrelationSupportedSearchParameter BuildTimeWindow(bool generic) =>
            new CorrelationSupportedSearchParameter("TimeWindow", "TimeWindow", ExtendedSearchParameterType.TimeRangeOption, new List<ParameterComparison> { ParameterComparison.Equal });
    }
}
